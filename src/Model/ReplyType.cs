/*
 * Eight kinds of player reply, each named after what it carries, such as a direction, a field or a
 * from-to pair.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum ReplyType
    {
        BorderReply,
        DirectionReply,
        FieldReply,
        BuildingTypeReply,
        RessourceReply,
        AnimalTypeReply,
        OptionalReply,
        FromToReply,
    }
}
