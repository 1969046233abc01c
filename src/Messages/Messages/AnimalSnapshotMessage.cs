/*
 * Captures both players' animal state from a Game for sending: copies of each farm's total and
 * placed animal counts, plus a text encoding of the animals on each occupied farm field. The Game
 * constructor builds that text through FarmFieldsToString and AnimalDictToString. A receiver
 * passes its own field dictionary and one of the P1 or P2 strings to UpdateFarmFieldsFromString to
 * overwrite each field's CurrentAnimalsPresent. The format is entries of the form id_L/n,L/n
 * joined by ';', where L is one of C, H, P or S.
 */
using System;
using System.Text;
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.Base.garvoVoMessaging;

namespace garvoVo.Logic.ABV.Messages.Messages
{
    [Serializable]
    public class AnimalSnapshotMessage : garvoVoMessageBase
    {
        /// <summary>
        /// Sets only MessageType; the animal dictionaries and field strings stay null until
        /// assigned.
        /// </summary>
        public AnimalSnapshotMessage()
        {
            MessageType = typeof(AnimalSnapshotMessage).ToString();
        }

        public AnimalSnapshotMessage(Game g)
        {
            GameId = g.Id;
            MessageType = typeof(AnimalSnapshotMessage).ToString();
            Farm p1 = g.Players[g.PlayerOneID].Farm;
            // Copying into new dictionaries detaches the snapshot, so later changes to the farm's
            // int counts do not alter it.
            P1AllAnimals = new Dictionary<AnimalType, int>(p1.RessourcePool.Animals);
            P1PlacedAnimals = new Dictionary<AnimalType, int>(p1.PlacedAnimals);
            P1FieldInfos = FarmFieldsToString(p1.FarmFields);

            Farm p2 = g.Players[g.PlayerTwoID].Farm;
            P2AllAnimals = new Dictionary<AnimalType, int>(p2.RessourcePool.Animals);
            P2PlacedAnimals = new Dictionary<AnimalType, int>(p2.PlacedAnimals);
            P2FieldInfos = FarmFieldsToString(p2.FarmFields);

        }

        public void UpdateFarmFieldsFromString(Dictionary<int, FarmField> farmFields, string snapshotdata)
        {
            // A null or empty string returns before the reset loop, so every field keeps its
            // current animals.
            if (String.IsNullOrEmpty(snapshotdata))
            {
                return;
            }
            string[] fieldinfos = snapshotdata.Split(new char[]{';'});
            // Starts with every known field id. Ids named in the data are struck off, and the ones
            // left over are cleared at the end.
            List<int> currentfieldids = new List<int>(farmFields.Keys);
            foreach (string fielddata in fieldinfos)
            {
                if (String.IsNullOrEmpty(fielddata))
                {
                    continue;
                }
                string[] incominginfo = fielddata.Split(new char[]{'_'});
                // A non-numeric id makes Convert.ToInt32 throw, and an id missing from farmFields
                // makes the indexer throw KeyNotFoundException; an entry without '_' fails on
                // incominginfo[1].
                int fieldid = Convert.ToInt32(incominginfo[0]);
                currentfieldids.Remove(fieldid);
                FarmField field = farmFields[fieldid];
                // Replacing the dictionary drops counts for animal types the entry does not list;
                // for "3_C/2,S/1", field 3 ends with only Cow 2 and Sheep 1.
                field.CurrentAnimalsPresent = new Dictionary<AnimalType, int>();
                string[] incominganimalslist = incominginfo[1].Split(new char[]{','});
                foreach (string animalinfo in incominganimalslist)
                {
                    if (String.IsNullOrEmpty(animalinfo))
                    {
                        continue;
                    }
                    string[] typeandamount = animalinfo.Split(new char[]{'/'});
                    // Letters other than C, H, P and S fall through the switch and are skipped.
                    switch (typeandamount[0])
                    {
                        case "C":
                            field.CurrentAnimalsPresent[AnimalType.Cow] = Convert.ToInt32(typeandamount[1]);
                            break;
                        case "H":
                            field.CurrentAnimalsPresent[AnimalType.Horse] = Convert.ToInt32(typeandamount[1]);
                            break;
                        case "P":
                            field.CurrentAnimalsPresent[AnimalType.Pig] = Convert.ToInt32(typeandamount[1]);
                            break;
                        case "S":
                            field.CurrentAnimalsPresent[AnimalType.Sheep] = Convert.ToInt32(typeandamount[1]);
                            break;
                    }
                }

            }
            //reset formerly present fields
            foreach (int i in currentfieldids)
            {
                // Fields absent from the data, such as field 5 when only "3_C/2" arrives, are
                // emptied in place.
                farmFields[i].CurrentAnimalsPresent.Clear();
            }
        }

        /// <summary>
        /// Skips fields with no positive count, ends each entry with ';' and then trims the last
        /// one; fields 3 {Cow:2} and 5 {Pig:0} give "3_C/2".
        /// </summary>
        private string FarmFieldsToString(Dictionary<int, FarmField> farmFields)
        {
            StringBuilder result = new StringBuilder();
            foreach(var f in farmFields.Values)
            {
                bool isempty = true;
                foreach (int v in f.CurrentAnimalsPresent.Values)
                {
                    if (v > 0)
                    {
                        isempty = false;
                        break;
                    }
                }
                if (isempty)
                {
                    continue;
                }
                // f.Id is written rather than the dictionary key, and the reader uses it as the
                // key, so the two must agree.
                result.Append(f.Id + "_");
                result.Append(AnimalDictToString(f.CurrentAnimalsPresent) + ";");
            }
            if (result.Length > 0)
            {
                result.Remove(result.Length - 1, 1);
            }
            return result.ToString();
        }

        /// <summary>
        /// Writes every entry, zero counts included, as letter, slash and count, joined by commas;
        /// {Cow:2, Pig:0} gives "C/2,P/0". A type outside the four cases, if any, gets its count
        /// with no letter, which the reader's switch then skips.
        /// </summary>
        private string AnimalDictToString(Dictionary<AnimalType, int> currentAnimalsPresent)
        {
            StringBuilder result = new StringBuilder();
            foreach (var a in currentAnimalsPresent)
            {
                switch (a.Key)
                {
                    case AnimalType.Cow:
                        result.Append("C/");
                        break;
                    case AnimalType.Horse:
                        result.Append("H/");
                        break;
                    case AnimalType.Pig:
                        result.Append("P/");
                        break;
                    case AnimalType.Sheep:
                        result.Append("S/");
                        break;
                }
                result.Append(a.Value + ",");
            }
            if (result.Length > 0)
            {
                result.Remove(result.Length - 1, 1);
            }
            return result.ToString();
        }

        public sealed override string MessageType { get; set; }

        public Dictionary<AnimalType,int> P1AllAnimals { get; set;}

        public Dictionary<AnimalType,int> P1PlacedAnimals { get; set; }

        public string P1FieldInfos { get; set; }

        public Dictionary<AnimalType,int> P2AllAnimals { get; set;}

        public Dictionary<AnimalType,int> P2PlacedAnimals { get; set; }

        public string P2FieldInfos { get; set; }

        #region implemented abstract members of garvoVoMessageBase

        /// <summary>
        /// GameId is filled from the Game only in the Game constructor; MessageID is not set by
        /// either constructor.
        /// </summary>
        public sealed override Guid GameId { get; set; }

        public sealed override Guid MessageID { get; set; }


        /// <summary>
        /// Returns only the type name, none of the animal data.
        /// </summary>
        public override string MessageAsText()
        {
            return this.MessageType;
        }

        #endregion
    }
}
