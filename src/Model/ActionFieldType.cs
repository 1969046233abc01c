/*
 * Lists the board's action fields. None comes last, so its implicit value, 17, equals the number
 * of real fields. Serializable lets the enum appear in serialized data.
 */
using System;

namespace garvoVo.Logic.ABV.Model
{
    [Serializable]
    public enum ActionFieldType
    {
        StartspielerHolz,
        Zaeune,
        Stallbau,
        Stallungen,
        Holz3,
        Mauern,
        Futtertrog,
        Sondergebaeude1,
        Stein1,
        Baustoffe,
        Dorfteich,
        RinderundSchweinezucht,
        Stein2,
        Erweitern,
        SchweizeundSchafzucht,
        PferdeundSchafzucht,
        Sondergebaeude2,
        None,
    }
}
