using garvoVo.Logic.ABV.Model;

namespace garvoVo.Logic.ABV.Controllers 
{
    public static class FarmFieldController
    {
        #region CreateFarmfield
        
        /// <summary>
        /// Erstellt ein neues Objekt vom Typ FarmField und gibt dieses zurück
        /// </summary>
        /// <param name="game">Spiel Objekt</param>
        /// <returns>FarmField Objekt</returns>
        public static FarmField CreateFarmfield(Game game)
        {
            // Each call draws a fresh id from game. Borders start empty, and PastureId starts at
            // -1.
            FarmField farmField = new FarmField
            {
                Building = BuildingType.None,
                FarmFieldBorders = new System.Collections.Generic.Dictionary<BorderDirection, int>(),
                FutterTrog = false,
                RowType = RowType.Bottom,   
                Id = game.GetNextObjectIndex(),
                PastureId = -1,
            };
   
            return farmField;
        }

        #endregion
        #region LinkFields

        /// <summary>
        /// Erstellt oder setzt einen Link auf ein bereits bestehendes Farmfield.
        /// </summary>
        /// <param name="farmField">Erster Part des Links</param>
        /// <param name="newFarmField">Zweiter Part des Links</param>
        /// <param name="direction">Richtung, in die die Verbindung zeigt</param>
        /// <param name="farm">Aktuelle Farm</param>
        public static void LinkFields(FarmField farmField, FarmField newFarmField, BorderDirection direction, Farm farm)
        {
            //Richtung, die das neue Farmfield mit einschließt
            BorderDirection oppositeDirection = FarmFieldBorderController.GetOppositeDirection(direction);

            //Neues Farmfield erhält das Feld des jeweilig anderen
            farm.FarmFieldBorders[farmField.FarmFieldBorders[direction]].Field2ID = newFarmField.Id;

            // Both fields now share one border id, stored under opposite directions. farmField
            // must already have a border in direction, or the lookup above throws. Any existing
            // entry on that side of newFarmField is overwritten.
            newFarmField.FarmFieldBorders[oppositeDirection] = farmField.FarmFieldBorders[direction];
        }
        
        #endregion
    }
}
