/*
 * Drives a computer player through worker, building, border, farm-field, special-building and
 * animal decisions by overriding the template AI. It hard-codes an opening for rounds 0 and 1, and
 * for later rounds until a stall and a border exist, then hands over to the base class.
 * DoPlaceWorker reads the player's farm to set three flags and rewrites pending building goals
 * whose buildings are no longer offered. The other overrides read those flags as DoPlaceWorker
 * last left them, so they assume it has already run for the same player. Choices are sent as
 * requests through the message manager rather than applied to the game directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.AI.AIGoals;

namespace garvoVo.Logic.ABV.AI
{
    /// <summary>
    /// Subclass of ABVTemplateAI that feeds goal strings to the base class through its templates
    /// array and InitializeGoals. The three flags below are instance state shared between the
    /// overrides.
    /// </summary>
    public class ABVHannoAI : ABVTemplateAI
    {
        /// <summary>
        /// True when the player's starting farm field already has a left neighbour. It is set only
        /// in DoPlaceWorker and checked before asking for Erweitern or choosing the Left direction.
        /// </summary>
        private bool erweiterungdone;
        /// <summary>
        /// True when the field two steps above the starting field holds any building other than
        /// BuildingType.None. While it is false, building and special-building choices target that
        /// field and Schutzhuette or Lagerstaette.
        /// </summary>
        private bool stallplaced;
        /// <summary>
        /// True when the left border of the field directly above the starting field is occupied.
        /// The right border, which DoPlaceBorders requests alongside it, is not checked.
        /// </summary>
        private bool borderplaced;

        public ABVHannoAI()
        {
            // Sets a single template string. It is the same string DoPlaceWorker later passes to
            // InitializeGoals when more than one farm field is left to earn.
            templates = new string[] {
                "Border_-1,0,b/-1,0,l/-1,0,t/-1,1,l/-1,2,l/-1,2,t;"+
                    "Expansion_l;"+
                    "Structure_-2,0,Schutzhuette;"+
                "Border_-2,1,l/-2,2,l/-2,2,t"
            };
        }
        
        /// <summary>
        /// Sends a worker placement request chosen by round. Round 0 follows a fixed order keyed on
        /// ActionsLeft. Round 1 follows a flag-driven order. From round 2 on, a flag-driven order
        /// runs until the stall and border exist, after which goals are set up and the base class
        /// decides.
        /// </summary>
        public override void DoPlaceWorker(Game game, Player player, IABVMessageManager messageManager)
        {
            // Goals are kept per seat on the game, so the list is picked by comparing the player
            // id with PlayerOneID; any other id gets Player2AIGoals.
            List<IABVAIGoal> goals = player.Id == game.PlayerOneID ? game.Player1AIGoals : game.Player2AIGoals;

            // The three flags are recomputed on every call, so the later Do overrides see the farm
            // as it was at the most recent worker placement.
            erweiterungdone = GetStartingFarmField(player).LeftNeighbour(player.Farm) != null;
            // Chains TopNeighbour twice without null checks, so this relies on the starting field
            // having two fields above it.
            stallplaced = GetStartingFarmField(player).TopNeighbour(player.Farm).TopNeighbour(player.Farm).Building != BuildingType.None;
            // Looks up the border id stored on the Left side of the field above the start in the
            // farm's border table.
            borderplaced = player.Farm.FarmFieldBorders[GetStartingFarmField(player).TopNeighbour(player.Farm).FarmFieldBorders[BorderDirection.Left]].Occupied;
            
            // When Schutzhuette is no longer offered, pending Schutzhuette building goals are
            // redirected. They become Stall if a stall already stands or Lagerstaette is also
            // gone, and Lagerstaette otherwise.
            if(!game.AvailableBuildings.Contains(BuildingType.Schutzhuette))
            {
                foreach(var goal in goals)
                {
                    if(goal.GoalType != ABVAIGoalType.Building)
                        continue;
                    // The cast relies on every Building goal being an AIBuildingGoal; another
                    // class with that GoalType would throw InvalidCastException.
                    var buildingGoal = (AIBuildingGoal)goal;
                    if(buildingGoal.BuildingType == BuildingType.Schutzhuette)
                    {
                        if(player.Farm.StallBuilt > 0 || !game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
                            buildingGoal.BuildingType = BuildingType.Stall;
                        else
                            buildingGoal.BuildingType = BuildingType.Lagerstaette;
                    }
                }
            }

            // The first loop only switches goals to Lagerstaette while it is offered, so within
            // one call this loop never undoes that switch. Once Lagerstaette is gone, this loop
            // converts older Lagerstaette goals to Stall.
            if(!game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
            {
                foreach(var goal in goals)
                {
                    if(goal.GoalType != ABVAIGoalType.Building)
                        continue;
                    var buildingGoal = (AIBuildingGoal)goal;
                    if(buildingGoal.BuildingType == BuildingType.Lagerstaette)
                    {
                        buildingGoal.BuildingType = BuildingType.Stall;
                    }
                }
            }

            // Round 0 follows a fixed three-step opening keyed on ActionsLeft. Each of the three
            // branches returns, so the later-round logic is not reached for ActionsLeft values 3,
            // 2 and 1.
            if(game.CurrentRound == 0)
            {
                // First worker: Baustoffe if it is free, otherwise Holz3.
                if(player.ActionsLeft == 3)
                {
                    if (game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Baustoffe);
                    }
                    else
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Holz3);
                    }
                    return;
                }
                else if(player.ActionsLeft == 2)
                {
                    // Second worker. With any reed, Stein2 and then Holz3 are tried and the chain
                    // ends at Erweitern without an occupancy check. Without reed, Stein2 and then
                    // Erweitern are tried, and the method throws if both are taken.
                    if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0)
                    {
                        if (game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein2);
                        }
                        else if (game.ActionFields[ActionFieldType.Holz3].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Holz3);
                        }
                        else
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        }
                    }
                    else
                    {
                        if (game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein2);
                        }
                        else if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        }
                        else
                        {
                            throw new Exception("Shouldn't get here");
                        }
                    }
                    return;
                }
                else if(player.ActionsLeft == 1)
                {
                    // Third worker with reed: Mauern first, then Stallbau when stone is at least 3
                    // (its occupancy is not looked at), then Holz3, Erweitern and
                    // StartspielerHolz. If all of these are taken, no request is sent.
                    if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0)
                    {
                        if (game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                        }
                        else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 2)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallbau);
                        }
                        else if (game.ActionFields[ActionFieldType.Holz3].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Holz3);
                        }
                        else if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        }
                        else if (game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                        }
                    }
                    else
                    {
                        // Without reed and with at least 2 stone, StartspielerHolz is preferred.
                        // Otherwise Mauern comes first, and StartspielerHolz is the next try.
                        if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 1 && game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                        }
                        else if (game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                        }
                        else if (game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                        }
                        else if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        }
                        else
                        {
                            throw new Exception("Shouldn't get here");
                        }
                    }
                    
                    return;
                }
            }
            
            // Round 1 first tries to secure the expansion. It then either completes the border and
            // takes animals when the stall stands, or gathers materials toward the stall.
            if(game.CurrentRound == 1)
            {
                // If neither Erweitern nor StartspielerHolz is free, control falls through to the
                // stall checks below instead of returning.
                if(!erweiterungdone)
                {
                    if(game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        return;
                    }
                    if(game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                        return;
                    }
                }
                // With the stall standing, the order is: Mauern until the border exists, Erweitern
                // if the expansion is still missing, StartspielerHolz for the last worker, and
                // otherwise an animal field via DoFirstRoundAnimals.
                if(stallplaced)
                {
                    if(game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty && !borderplaced)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                    }
                    else if(game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty && !erweiterungdone)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                    }
                    else if (player.ActionsLeft == 1 && game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                    }
                    else
                    {
                        DoFirstRoundAnimals(game, player, messageManager);
                    }
                    return;
                }
                else
                {
                    // Stallbau needs at least 1 reed and 3 stone. Example: with 1 reed and 2 stone
                    // this is skipped. Mauern is tried next if the border is missing. Then come
                    // the Sondergebaeude checks, which need 1 stone and 2 wood for Schutzhuette,
                    // or 1 reed and 2 wood for Lagerstaette.
                    if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 2 && game.ActionFields[ActionFieldType.Stallbau].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallbau);
                    }
                    else if(game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty && !borderplaced)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 &&
                        game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty && game.AvailableBuildings.Contains(BuildingType.Schutzhuette))
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 &&
                        game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty && game.AvailableBuildings.Contains(BuildingType.Schutzhuette))
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 &&
                        game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty && game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 &&
                        game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty && game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                    }
                    else if (game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty && player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 1 && player.Farm.RessourcePool.Ressources[RessourceType.Reed] == 0)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Baustoffe);
                    }
                    else if (game.ActionFields[ActionFieldType.Holz3].OccupiedBy == Guid.Empty && player.Farm.RessourcePool.Ressources[RessourceType.Wood] < 2)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Holz3);
                    }
                    else if (game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein2);
                    }
                    else if(game.ActionFields[ActionFieldType.Dorfteich].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Dorfteich);
                    }
                    else
                    {
                        throw new Exception("Shouldn't get here");
                    }
                }
            }

            // From round 2 on, a missing stall keeps the AI on the material and building chain
            // below. Once the stall stands, a missing expansion and border are pursued first, and
            // then the base class takes over.
            if(game.CurrentRound > 1)
            {
                // Like the round 1 chain but without the Lagerstaette and Holz3 options. Stein1 is
                // taken only if it currently holds at least 2 stone; otherwise the method throws.
                if(!stallplaced)
                {
                    if(player.Farm.RessourcePool.Ressources[RessourceType.Reed] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 2 && game.ActionFields[ActionFieldType.Stallbau].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallbau);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 && game.AvailableBuildings.Contains(BuildingType.Schutzhuette) &&
                        game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                    }
                    else if (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 0 && player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 && game.AvailableBuildings.Contains(BuildingType.Schutzhuette) &&
                        game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                    }
                    else if (game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty && player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 1 && player.Farm.RessourcePool.Ressources[RessourceType.Reed] == 0)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Baustoffe);
                    }
                    else if(game.ActionFields[ActionFieldType.Stein2].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein2);
                    }
                    else if (game.ActionFields[ActionFieldType.Stein1].OccupiedBy == Guid.Empty && game.ActionFields[ActionFieldType.Stein1].RessourcePool.Ressources[RessourceType.Stone] > 1)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stein1);
                    }
                    else
                    {
                        throw new Exception("Shouldn't get here");
                    }
                }
                else
                {
                    // Each hit here returns at once, so base.DoPlaceWorker is not reached for that
                    // call.
                    if(!erweiterungdone && game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                    {
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                        return;
                    }
                    if(!borderplaced)
                    {
                        if(game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                            return;
                        }
                        // If Mauern is taken, Zaeune is used when wood is at least 2, or Holz3
                        // fetches wood when it is under 2. If neither applies, control continues
                        // to goal setup.
                        if(player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 1 && game.ActionFields[ActionFieldType.Zaeune].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Zaeune);
                            return;
                        }
                        if(player.Farm.RessourcePool.Ressources[RessourceType.Wood] < 2 && game.ActionFields[ActionFieldType.Holz3].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Holz3);
                            return;
                        }
                    }
                    // Goals are created only while the list is empty and before round 4; a
                    // non-empty list is left for the base class to work through.
                    if(goals.Count == 0 && game.CurrentRound < 4)
                    {
                        // Example: with EarnFarmFieldsLeft at 2, the template containing the
                        // Expansion step is chosen. With 1 left, it is chosen only if this player
                        // is the start player and already occupies StartspielerHolz; otherwise the
                        // template without Expansion is used.
                        if(game.EarnFarmFieldsLeft > 1 || 
                            (game.EarnFarmFieldsLeft == 1 && game.StartPlayer == player.Id && game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == player.Id))
                        {
                            InitializeGoals(goals,
                                "Border_-1,0,b/-1,0,l/-1,0,t/-1,1,l/-1,2,l/-1,2,t;"+
                                "Expansion_l;"+
                                "Structure_-2,0,Schutzhuette;"+
                                "Border_-2,1,l/-2,2,l/-2,2,t");
                        }
                        else
                        {
                            // This template differs from the other: it has no Expansion step, its
                            // Schutzhuette structure is at offset 1,0, and its second border group
                            // uses the r side.
                            InitializeGoals(goals, "Border_-1,0,b/-1,0,l/-1,0,t/-1,1,l/-1,2,l/-1,2,t;"+
                                "Structure_1,0,Schutzhuette;"+
                                "Border_1,1,r/1,2,r/1,2,t");
                        }
                    }
                    // Reached after any goal setup, and also when goals already existed or round 4
                    // has passed.
                    base.DoPlaceWorker(game, player, messageManager);
                }
            }
        }

        /// <summary>
        /// Prefers a breeding field that currently holds sheep or pigs, checking its stock but not
        /// its occupancy. It then falls back to whichever of PferdeundSchafzucht or
        /// RinderundSchweinezucht is unoccupied, and throws if none matches.
        /// </summary>
        private void DoFirstRoundAnimals(Game game, Player player, IABVMessageManager messageManager)
        {
            if(game.ActionFields[ActionFieldType.PferdeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > 0)
            {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.PferdeundSchafzucht);
            }
            else if(game.ActionFields[ActionFieldType.RinderundSchweinezucht].RessourcePool.Animals[AnimalType.Pig] > 0)
            {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
            }
            else if(game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > 0)
            {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.SchweizeundSchafzucht);
            }
            else if (game.ActionFields[ActionFieldType.PferdeundSchafzucht].OccupiedBy == Guid.Empty)
            {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.PferdeundSchafzucht);
            }
            else if (game.ActionFields[ActionFieldType.RinderundSchweinezucht].OccupiedBy == Guid.Empty)
            {
                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
            }
            else
            {
                throw new Exception("Can't find animal");
            }
        }

        /// <summary>
        /// While the flag is false, the building is requested on the field two top borders above
        /// the starting field, reached through the border table rather than through TopNeighbour.
        /// </summary>
        public override void DoPlaceBuilding(Game game, Player player, IABVMessageManager messageManager)
        {
            if(!stallplaced)
            {
                var field = GetStartingFarmField(player);
                // Each step takes the border id on the current field's Top side and asks that
                // border for the field on its other side.
                field = player.Farm.FarmFieldBorders[field.FarmFieldBorders[BorderDirection.Top]].GetOtherFarmField(field, player.Farm.FarmFields);
                field = player.Farm.FarmFieldBorders[field.FarmFieldBorders[BorderDirection.Top]].GetOtherFarmField(field, player.Farm.FarmFields);
                messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { field.Id });
            }
            else
                base.DoPlaceBuilding(game, player, messageManager);
        }
        
        /// <summary>
        /// Until the left border is occupied, both the left and right borders of the field above
        /// the starting field are requested in one call.
        /// </summary>
        public override void DoPlaceBorders(Game game, Player player, IABVMessageManager messageManager)
        {
            if(!borderplaced)
            {
                var field = GetStartingFarmField(player);
                field = player.Farm.FarmFieldBorders[field.FarmFieldBorders[BorderDirection.Top]].GetOtherFarmField(field, player.Farm.FarmFields);
                messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { field.FarmFieldBorders[BorderDirection.Left], field.FarmFieldBorders[BorderDirection.Right] });
            }
            else
                base.DoPlaceBorders(game, player, messageManager);
        }

        /// <summary>
        /// While the starting field has no left neighbour, the earned field is requested on the
        /// Left side and the method returns; afterwards the base class chooses.
        /// </summary>
        public override void DoEarnFarmField(Game game, Player player, IABVMessageManager messageManager)
        {
            if(!erweiterungdone)
            {
                messageManager.RequestCompleteActionDirection(player.Id, BorderDirection.Left);
                return;
            }
            base.DoEarnFarmField(game, player, messageManager);
        }

        /// <summary>
        /// While no building stands two fields above the start, Schutzhuette is chosen if offered,
        /// else Lagerstaette, in line with the goal rewrites in DoPlaceWorker. Otherwise the base
        /// class picks.
        /// </summary>
        public override void DoChooseSpecialBuilding(Game game, Player player, IABVMessageManager messageManager)
        {
            if(!stallplaced && game.AvailableBuildings.Contains(BuildingType.Schutzhuette))
            {
                messageManager.RequestCompleteActionChooseBuilding(player.Id, BuildingType.Schutzhuette);
            }
            else if(!stallplaced && game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
            {
                messageManager.RequestCompleteActionChooseBuilding(player.Id, BuildingType.Lagerstaette);
            }
            else
                base.DoChooseSpecialBuilding(game, player, messageManager);
        }

        /// <summary>
        /// Applies only in rounds 0 and 1, and only when both Horse and Cow are offered: Horse if
        /// PferdeundSchafzucht is still unoccupied, otherwise Cow. All other cases go to the base
        /// class.
        /// </summary>
        public override void DoPlayerEarnChosenAnimal(Game game, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager)
        {
            if(game.CurrentRound < 2 && animalTypes.Contains(AnimalType.Horse) && animalTypes.Contains(AnimalType.Cow))
            {
                if(game.ActionFields[ActionFieldType.PferdeundSchafzucht].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestCompleteActionChooseAnimal(player.Id, AnimalType.Horse);
                }
                else
                {
                    messageManager.RequestCompleteActionChooseAnimal(player.Id, AnimalType.Cow);
                }
            }
            else
                base.DoPlayerEarnChosenAnimal(game, player, animalTypes, messageManager);
        }
    }
}
