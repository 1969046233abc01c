/*
 * Special abilities with implicit values from 0 in declaration order. The enum is Serializable, so
 * adding members at the end keeps stored values valid, while reordering does not.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum SpecialAbilityType
    {
        MoveFutterTrog,
        MoveStable,
        OneAnimalReproduction,
        SaveWood,
        NoMoreFarmFields,
        AdditionalAnimalOnNoFuttertrogWeiden,
        Heustock,
        Hofzimmerei,
        Huettenausbau,
        Rentamt,
        Scheune,
        Werkstatt,
    }
}
