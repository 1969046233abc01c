/*
 * Game phases, with implicit values from 0 (Fill) to 17 (Working). Unlike most enums here it is
 * not marked Serializable. Reordering members changes every value that follows.
 */
namespace garvoVo.Logic.ABV.Model
{
    public enum GamePhase
    {
        Fill,

        Work,

        Return,

        Breed1,

        Breed2,

        ExtraBreed,

        End,

        BeforeFirstBreeding1,

        BeforeFirstBreeding2,

        ExtraBeforeFirstBreeding,

        BeforeSecondBreeding1,

        BeforeSecondBreeding2,

        ExtraBeforeSecondBreeding,

        AfterBreeding,

        ExtraAfterBreeding,

        BeforeFill1,

        BeforeFill2,

        Working,
    }
}
