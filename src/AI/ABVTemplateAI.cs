using System;
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.AI.AIGoals;
using garvoVo.Logic.ABV.Controllers;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.AI
{
    /// <summary>
    /// The goal lists live on Game rather than on this instance. The instance fields below hold
    /// only per-turn scratch state, and that state is recomputed or reset at the start of
    /// DoPlaceWorker.
    /// </summary>
    public class ABVTemplateAI : IabvAI
    {
        /// <summary>
        /// Remaining shortfall of reed for the first goal that costs resources, clamped at zero.
        /// DoPlaceWorker recomputes it just before scoring. RessourceValueGain, CalculateBaustoffe
        /// and CalculateStallungen read it, so in other callbacks it still holds the value from the
        /// last scoring pass.
        /// </summary>
        protected int requiredreed = 0;
        /// <summary>
        /// Wood shortfall with the same lifecycle as requiredreed. A positive value makes
        /// CalculateStallungen return -1 and makes RessourceValueGain add the missing-resource
        /// bonus for wood.
        /// </summary>
        protected int requiredwood = 0;
        /// <summary>
        /// Stone shortfall with the same lifecycle as requiredreed. It also gates the +5 in
        /// CalculateBaustoffe when reed is short as well.
        /// </summary>
        protected int requiredstone = 0;

        /// <summary>
        /// Unused capacity reserved for sheep, summed over all fields by CalculateAnimalOpenSpaces.
        /// Capacity keyed as Any is not included here; it goes into freeAnySpace. The value gain
        /// helpers always add the two counts together.
        /// </summary>
        protected int freeSheepSpace = 0;
        protected int freeCowSpace = 0;
        protected int freeHorseSpace = 0;
        protected int freePigSpace = 0;
        /// <summary>
        /// Unused capacity on fields that accept any animal type. It is added to every
        /// type-specific count when clamping gains, and it is subtracted from needfreespace in
        /// DoPlaceWorker.
        /// </summary>
        protected int freeAnySpace = 0;
        /// <summary>
        /// Largest total unused capacity on a single field without a FutterTrog.
        /// CalculateFuttertrog scales its score by this number.
        /// </summary>
        protected int maxSpaceWithoutTrog = 0;
        /// <summary>
        /// Id of the field that gave maxSpaceWithoutTrog, or a building-free fallback field. It is
        /// -1 when neither exists. DoPlaceFutterTrog uses it as its last choice.
        /// </summary>
        protected int bestFutterTrogId = -1;

        /// <summary>
        /// True while DoBreedingPhase or DoActionDone are still placing or rearranging animals. It
        /// is cleared once they end the turn or action, and ReactToAnimalPlacement reports it.
        /// </summary>
        protected bool placinganimals = false;

        /// <summary>
        /// Set only in the last-worker branch of DoPlaceWorker, when more than one cow is placed
        /// and no cow-specific space is free. DoPlaceFutterTrog reads it to choose a field that can
        /// hold cows.
        /// </summary>
        protected bool needcowplace = false;
        protected bool needhorseplace = false;
        protected bool needsheepplace = false;
        protected bool needpigplace = false;
        /// <summary>
        /// Count of animal types that lack room, minus freeAnySpace and floored at zero.
        /// DoPlaceWorker zeroes it on every path except the three branches that request Futtertrog,
        /// a Sondergebaeude field or Stallungen. A positive value therefore tells
        /// DoChooseSpecialBuilding that the special building was taken for animal space.
        /// </summary>
        protected int needfreespace = 0;

        /// <summary>
        /// True when the parsed template contains at least one Expansion part. It enables the early
        /// expansion check in DoPlaceWorker.
        /// </summary>
        protected bool goforexpansions = false;

        /// <summary>
        /// Scoring weights for the Calculate* helpers. Because ressourceGainMultiplicatorValue is
        /// 0, raw resources score nothing unless a Lagerstaette is owned or the resource is still
        /// required.
        /// </summary>
        protected float gettingStartplayerValue = 1;
        protected float ressourceGainMultiplicatorValue = 0;
        protected float pointsGainedMultiplicatorValue = 1;
        protected float missingRessourcesMultiplicatorValue = 0.5f;
        protected float fewAnimalSpacesGainedValue = 2;
        protected float animalSpotsGainedValue = 0.25f;
        protected float breedingAbilityBonus = 4;
        protected float sondergebäudeValue = 2;

        /// <summary>
        /// Marks that animals were handled this round. DoBreedingPhase then ends the turn on a
        /// later call even when nothing is left unplaced.
        /// </summary>
        protected bool optimizedanimalsthisround = false;

        /// <summary>
        /// Animal types whose single animal OptimizeAnimals just removed from a large field.
        /// PlaceAllPossible skips them so the same animal is not put straight back. The list is
        /// cleared when OptimizeAnimals finds nothing more to move, and at each DoPlaceWorker.
        /// </summary>
        protected List<AnimalType> justremoved = new List<AnimalType>();

        /// <summary>
        /// Once set by PlaceAllPossible, OptimizeAnimals stops removing lone animals from fields
        /// with room for three or more. This breaks a remove-then-replace cycle. DoPlaceWorker
        /// resets it.
        /// </summary>
        protected bool optimizeloopfailsafe = false;

        /// <summary>
        /// Each template is a list of parts separated by ';', and each part has the form
        /// Kind_arguments. Expansion_l or Expansion_r adds a row goal. Structure_x,y,BuildingType
        /// adds a building goal. Border_x,y,side/... adds a border goal with one entry per
        /// slash-separated triple. Trog_x,y/... adds a trough goal. Coordinates are field steps
        /// from the house field: x goes left when negative and right when positive, y goes up.
        /// </summary>
        protected string[] templates = new string[] { "Expansion_l;Structure_-1,2,None;Expansion_l;Structure_-2,1,None;Border_0,1,l/-1,0,b/-1,0,l;Border_-2,2,t/-2,2,l;Border_-2,0,l/-2,0,b;Border_0,1,r/0,2,r/0,2,t",
        "Expansion_l;Border_0,1,l/-1,0,b/-1,0,l/-1,1,l/-1,2,b/-1,2,r/-1,2,t;Expansion_l;Structure_-2,2,Stall;Trog_-1,0/-1,2/-2,2/-2,0;Border_-2,0,b/-2,0,l/-2,1,l"};


        /// <summary>
        /// Keeps the two built-in templates.
        /// </summary>
        public ABVTemplateAI()
        {
        }

        /// <summary>
        /// An empty array keeps the built-in templates, so InitializeGoals always has at least one
        /// to pick from.
        /// </summary>
        public ABVTemplateAI(string[] templates)
        {
            if (templates.Length > 0)
                this.templates = templates;
        }

        // EXAMPLE template
        // Expansion_l;Structure_-1,2,None;Expansion_l;Structure_-2,1,None;Border_0,1,l/-1,0,b/-1,0,l;Border_-2,2,t/-2,2,l;Border_-2,0,l/-2,0,b;Border_0,1,r/0,2,r/0,2,t
        // EXAMPLE template
        // Expansion_l;Expansion_l;Border_0,1,l/-1,0,b/-1,0,l/-1,1,l/-1,2,b/-1,2,r/-1,2,t;Structure_-2,2,Stall;Trog_-1,0/-1,2/-2,2/-2,0;Border_-2,0,b/-2,0,l/-2,1,l
        protected void CreateGoalsFromTemplate(string template, List<IABVAIGoal> Goals)
        {
            // Resets both flags before parsing, so a previous template cannot leave
            // goforexpansions or placinganimals set. Goals are appended in template order, so the
            // first part becomes goals[0], the goal DoPlaceWorker acts on first. For example,
            // "Structure_-1,2,None" yields an AIBuildingGoal with XPosition -1, YPosition 2 and
            // BuildingType None. A part whose kind matches no case is skipped without error.
            Goals.Clear();
            placinganimals = false;
            goforexpansions = false;
            string[] goalparts = template.Split(';');
            foreach (string goalpart in goalparts)
            {
                string[] goal = goalpart.Split('_');
                switch (goal[0])
                {
                    case "Expansion":
                        var rowgoal = new AIRowGoal();
                        // Only "l" and "r" are accepted. Any other direction letter throws, so a
                        // bad template fails at goal creation rather than later in
                        // DoEarnFarmField.
                        if (goal[1] == "l")
                        {
                            rowgoal.Direction = BorderDirection.Left;
                        }
                        else
                        {
                            if (goal[1] == "r")
                                rowgoal.Direction = BorderDirection.Right;
                            else
                                throw new Exception("Direction for Row goal not recognized");
                        }
                        Goals.Add(rowgoal);
                        goforexpansions = true;
                        break;
                    case "Structure":
                        // Expects exactly x,y,name. Enum.Parse is case-sensitive and throws when
                        // the name is not a BuildingType member, and int.Parse throws on a
                        // non-numeric coordinate.
                        var positions = goal[1].Split(',');
                        var buildingGoal = new AIBuildingGoal();
                        buildingGoal.XPosition = int.Parse(positions[0]);
                        buildingGoal.YPosition = int.Parse(positions[1]);
                        buildingGoal.BuildingType = (BuildingType)Enum.Parse(typeof(BuildingType), positions[2]);
                        Goals.Add(buildingGoal);
                        break;
                    case "Border":
                        // Each slash-separated entry is x,y,side. For example, "0,1,l/-1,0,b"
                        // produces two BorderPositions: the left border of the field one step up,
                        // and the bottom border of the field one step left.
                        var borderpositions = goal[1].Split('/');
                        var borderGoal = new AIBorderGoal();
                        foreach (string borderposition in borderpositions)
                        {
                            var bindungposition = borderposition.Split(',');
                            var borderpos = new BorderPosition();
                            borderpos.FieldPosX = int.Parse(bindungposition[0]);
                            borderpos.FieldPosY = int.Parse(bindungposition[1]);
                            // A side letter other than t, b, l or r matches no case, so
                            // BorderDirection keeps its default value.
                            switch (bindungposition[2])
                            {
                                case "t":
                                    borderpos.BorderDirection = BorderDirection.Top;
                                    break;
                                case "b":
                                    borderpos.BorderDirection = BorderDirection.Bottom;
                                    break;
                                case "l":
                                    borderpos.BorderDirection = BorderDirection.Left;
                                    break;
                                case "r":
                                    borderpos.BorderDirection = BorderDirection.Right;
                                    break;
                            }
                            borderGoal.BorderPositions.Add(borderpos);
                        }
                        // Amount equals the number of borders. DoPlaceWorker compares it with
                        // owned wood and with the Mauern thresholds of 2 and 3, and
                        // GetGoalRessourceCost turns it into the wood requirement.
                        borderGoal.Amount = borderGoal.BorderPositions.Count;
                        Goals.Add(borderGoal);
                        break;
                    case "Trog":
                        // Trough positions reuse BorderPosition with only x and y filled in. The
                        // direction is never set because a trough occupies a whole field.
                        var trogpositions = goal[1].Split('/');
                        var trogGoal = new AIThroughGoal();
                        foreach (string trogposition in trogpositions)
                        {
                            var ttrogposition = trogposition.Split(',');
                            var trogpos = new BorderPosition();
                            trogpos.FieldPosX = int.Parse(ttrogposition[0]);
                            trogpos.FieldPosY = int.Parse(ttrogposition[1]);
                            trogGoal.Positions.Add(trogpos);
                        }
                        // Amount starts as the number of positions. DoPlaceWorker decrements it as
                        // positions are found to already hold a trough.
                        trogGoal.Amount = trogGoal.Positions.Count;
                        Goals.Add(trogGoal);
                        break;
                }
            }
        }

        protected void InitializeGoals(List<IABVAIGoal> goals)
        {
            // A new Random is created on each call and picks one template uniformly by index.
            // Templates.Length is at least one unless a caller assigns an empty array some other
            // way.
            var rnd = new Random();
            var randomtemplate = templates[rnd.Next(templates.Length)];

            CreateGoalsFromTemplate(randomtemplate, goals);
        }

        /// <summary>
        /// Overload that builds goals from a given template instead of a random one, for callers
        /// that need a fixed plan.
        /// </summary>
        protected void InitializeGoals(List<IABVAIGoal> goals, string template)
        {
            CreateGoalsFromTemplate(template, goals);
        }

        public void DoOptional(Game game, Player player, IABVMessageManager messageManager)
        {
            // The goal list is selected by comparing the player id with PlayerOneID; every other
            // id maps to Player2AIGoals. The same pattern repeats in the other callbacks.
            List<IABVAIGoal> goals = player.Id == game.PlayerOneID ? game.Player1AIGoals : game.Player2AIGoals;
            //einen freien zaun, der gesetzt werden muss, nehmen wir nur mit einem zaunziel
            var border = game.PlayerRoundDescriptions[player.Id].ActionToComplete.FollowUpActions.FirstOrDefault() as PlaceBorderAction;
            // Only the first follow-up action is inspected. The optional action is completed
            // unless that follow-up is a non-repeatable PlaceBorderAction while the current goal
            // is something other than Borders. In that one case a single free border would be
            // spent without a plan for it, so it is declined.
            messageManager.RequestCompleteActionOptional(player.Id, border == null || border.Repeatable || (goals.Count > 0 && goals[0].GoalType == ABVAIGoalType.Borders));
        }

        public bool ReactToAnimalPlacement()
        {
            // Lets the caller know whether animal placement is still in progress.
            return placinganimals;
        }

        /// <summary>
        /// With a concrete target that is still available, only that building is checked. With
        /// BuildingType.None, or a target no longer available, the method instead answers whether
        /// any available building could be built. A building qualifies only if every precondition
        /// evaluates true and none is of type RowEmptySpace; RowEmptySpace always disqualifies it,
        /// whatever it evaluates to.
        /// </summary>
        protected bool CanBuySpecial(Game game, Player player, BuildingType targettype)
        {
            var buy = false;
            if (targettype != BuildingType.None && game.AvailableBuildings.Contains(targettype))
            {
                var building = game.AllBuildings[targettype];
                var allright = true;
                foreach (var precondition in building.BuildAction.Preconditions)
                {
                    if (!PreconditionController.EvaluatePrecondition(precondition, game, player, true) ||
                        precondition.PreconditionType == PreconditionType.RowEmptySpace)
                        allright = false;
                }
                if (allright)
                {
                    buy = true;
                }
            }
            else
            {
                // Any-building fallback: stops at the first available building whose preconditions
                // all pass. For example, with Lagerstaette sold out, a call asking for
                // Lagerstaette still returns true if some other building is buildable.
                foreach (var buildingType in game.AvailableBuildings)
                {
                    var building = game.AllBuildings[buildingType];
                    var allright = true;
                    foreach (var precondition in building.BuildAction.Preconditions)
                    {
                        if (!PreconditionController.EvaluatePrecondition(precondition, game, player, true) ||
                            precondition.PreconditionType == PreconditionType.RowEmptySpace)
                            allright = false;
                    }
                    if (allright)
                    {
                        buy = true;
                        break;
                    }
                }
            }
            return buy;
        }

        /// <summary>
        /// Maps an action field to its score for the generic ranking in DoPlaceWorker. Zaeune,
        /// Mauern and Erweitern score -1, so that ranking picks them only when every other
        /// candidate scores lower, such as the -5 animal fields in round 0. DoPlaceWorker otherwise
        /// requests these three directly from goals. An unknown field type throws.
        /// </summary>
        protected float CalculateActionFieldValue(ActionFieldType key, Player player, Game game)
        {
            switch (key)
            {
                case ActionFieldType.StartspielerHolz:
                    return CalculateStartSpielerHolz(player, game);
                case ActionFieldType.Holz3:
                    return CalculateHolz3(player, game);
                case ActionFieldType.Stein1:
                    return CalculateStein1(player, game);
                case ActionFieldType.Stein2:
                    return CalculateStein2(player, game);
                case ActionFieldType.Zaeune:
                    return -1;
                case ActionFieldType.Mauern:
                    return -1;
                case ActionFieldType.Baustoffe:
                    return CalculateBaustoffe(player, game);
                case ActionFieldType.Erweitern:
                    return -1;
                case ActionFieldType.Stallbau:
                    return CalculateStallBau(player, game);
                case ActionFieldType.Futtertrog:
                    return CalculateFuttertrog(player, game);
                case ActionFieldType.Dorfteich:
                    return CalculateDorfteich(player, game);
                case ActionFieldType.SchweizeundSchafzucht:
                    return CalculateSchweineundSchafzucht(player, game);
                case ActionFieldType.Stallungen:
                    return CalculateStallungen(player, game);
                case ActionFieldType.Sondergebaeude1:
                    return CalculateSondergebaeude(player, game, 1);
                case ActionFieldType.Sondergebaeude2:
                    return CalculateSondergebaeude(player, game, 2);
                case ActionFieldType.RinderundSchweinezucht:
                    return CalculateRinderundSchweinezucht(player, game);
                case ActionFieldType.PferdeundSchafzucht:
                    return CalculatePferdeundSchafzucht(player, game);
                default:
                    throw new Exception("AI doesn't recognise the actionfieldtype " + key);
            }
        }

        /// <summary>
        /// Scores the start player wood field. If this player already is the start player and the
        /// field holds less wood than Holz3, it returns -1 because Holz3 gives more wood with no
        /// other benefit.
        /// </summary>
        protected float CalculateStartSpielerHolz(Player player, Game game)
        {
            List<IABVAIGoal> goals;

            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            if (game.StartPlayer == player.Id &&
                    game.ActionFields[ActionFieldType.StartspielerHolz].RessourcePool.Ressources[RessourceType.Wood] <
                    game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood])
                return -1;
            float value = 0;
            // Example: when not the start player, with a Row goal current, 2 wood on the field and
            // no Lagerstaette or wood shortfall, the score is 1 + 100 + 0 = 101. With a Row goal
            // current, this field beats anything else except other very high scores.
            if (game.StartPlayer != player.Id)
                value += gettingStartplayerValue;
            if (goals.Count > 0 && goals[0].GoalType == ABVAIGoalType.Row && game.StartPlayer != player.Id)
                value += 100;
            value += RessourceValueGain(player, game.ActionFields[ActionFieldType.StartspielerHolz].RessourcePool.Ressources[RessourceType.Wood], RessourceType.Wood);
            return value;
        }

        /// <summary>
        /// Scores pure resource fields by the resources currently lying on them, using
        /// RessourceValueGain.
        /// </summary>
        protected float CalculateHolz3(Player player, Game game)
        {
            return RessourceValueGain(player, game.ActionFields[ActionFieldType.Holz3].RessourcePool.Ressources[RessourceType.Wood], RessourceType.Wood);
        }

        protected float CalculateStein1(Player player, Game game)
        {
            return RessourceValueGain(player, game.ActionFields[ActionFieldType.Stein1].RessourcePool.Ressources[RessourceType.Stone], RessourceType.Stone);
        }

        protected float CalculateStein2(Player player, Game game)
        {
            return RessourceValueGain(player, game.ActionFields[ActionFieldType.Stein2].RessourcePool.Ressources[RessourceType.Stone], RessourceType.Stone);
        }

        /// <summary>
        /// Baustoffe gives one wood, one stone and one reed. Beyond the per-resource value, it
        /// earns +5 when both reed and stone are short, and another +5 when reed is short and there
        /// is no free sheep or Any space. For example, reed and stone both short with no sheep room
        /// scores 0.5 + 0.5 + 10 = 11, with no Lagerstaette and no wood needed.
        /// </summary>
        protected float CalculateBaustoffe(Player player, Game game)
        {
            var value = RessourceValueGain(player, 1, RessourceType.Wood);
            value += RessourceValueGain(player, 1, RessourceType.Stone);
            value += RessourceValueGain(player, 1, RessourceType.Reed);
            if (requiredreed > 0 && requiredstone > 0)
                value += 5;
            if (requiredreed > 0 && freeSheepSpace == 0 && freeAnySpace == 0)
                value += 5;
            return value;
        }

        protected float CalculateStallBau(Player player, Game game)
        {
            // The base is the Stall's printed ScoreValue times the points weight. The +2 for tight
            // space applies when fewer than two Any spaces are free, or when a type has more than
            // two animals and no free type-specific space. The flat 0.75 (0.25 × 3) counts the
            // spots a stall adds.
            var value = game.AllBuildings[BuildingType.Stall].ScoreValue * pointsGainedMultiplicatorValue;
            //wenn schafe & kühe nicht ganz so viel platz bzw alle viel platz bzw schwäche nicht viel platz ist, bzw pferde alle viel platz
            if (freeAnySpace < 2 ||
                (player.Farm.RessourcePool.Animals[AnimalType.Sheep] > 2 &&
                 freeSheepSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Cow] > 2 &&
                 freeCowSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Pig] > 2 &&
                 freePigSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Horse] > 2 &&
                 freeHorseSpace < 1))
                value += fewAnimalSpacesGainedValue;
            //wenn wir eigentlich platz haben freue uns kurz an der stelle
            value += animalSpotsGainedValue * 3;
            return value;
        }

        /// <summary>
        /// The result is maxSpaceWithoutTrog × 0.25 × (wood / 3 + 1), where wood / 3 is integer
        /// division, so the factor counts how many troughs the owned wood pays for. Example: a
        /// field with 4 free spots and 7 wood gives 4 × 0.25 × (2 + 1) = 3. With no trough-less
        /// field holding free capacity, the score is 0.
        /// </summary>
        protected float CalculateFuttertrog(Player player, Game game)
        {
            //bekommen genau so viel wie max unusedfieldcapacity
            return maxSpaceWithoutTrog * animalSpotsGainedValue * (((player.Farm.RessourcePool.Ressources[RessourceType.Wood]) / 3) + 1);
        }

        /// <summary>
        /// Round 0 scores -5 so no worker goes to animals before any pen exists. Otherwise the
        /// score is one reed plus the sheep on the field, clamped to free space. While Baustoffe is
        /// unoccupied, a sheep gain below 1.1 drops the score to -5, leaving reed to Baustoffe.
        /// </summary>
        protected float CalculateDorfteich(Player player, Game game)
        {
            if (game.CurrentRound == 0)
                return -5;
            var value = RessourceValueGain(player, 1, RessourceType.Reed);
            var valuegain = SheepValueGain(player, game.ActionFields[ActionFieldType.Dorfteich].RessourcePool.Animals[AnimalType.Sheep], 0);
            value += valuegain;
            if (valuegain < 1.1f && game.ActionFields[ActionFieldType.Baustoffe].OccupiedBy == Guid.Empty)
                value = -5;
            return value;
        }

        /// <summary>
        /// One pig plus the sheep waiting on the field. The sheep gain is computed with usedupspace
        /// 1 so the pig's spot is not counted twice. A total with absolute value under 1.1, such as
        /// 0 when no space is free, becomes -5.
        /// </summary>
        protected float CalculateSchweineundSchafzucht(Player player, Game game)
        {
            if (game.CurrentRound == 0)
                return -5;
            float value = PigValueGain(player, 1, 0);
            value += SheepValueGain(player, game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep], 1);

            if (Math.Abs(value) < 1.1f)
                value = -5;
            return value;
        }

        /// <summary>
        /// Returns -1 while any wood or stone is still needed for the current goal. Otherwise the
        /// per-building value (3 points, +2 if space is tight, +0.5 for new spots) is multiplied by
        /// how many can be afforded, capped at StallBuilt. Example: 6 wood and 10 stone afford 1 +
        /// 2 = 3, and with StallBuilt 2 the multiplier is 2, giving (3 + 0.5) × 2 = 7 when space is
        /// not tight. With no stall built, the multiplier is 0 and the score is 0.
        /// </summary>
        protected float CalculateStallungen(Player player, Game game)
        {
            if (requiredwood > 0 || requiredstone > 0)
                return -1;
            var value = 3 * pointsGainedMultiplicatorValue;
            //wenn schafe & kühe nicht ganz so viel platz bzw alle viel platz bzw schwäche nicht viel platz ist, bzw pferde alle viel platz
            if (freeAnySpace < 2 ||
                (player.Farm.RessourcePool.Animals[AnimalType.Sheep] > 2 &&
                 freeSheepSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Cow] > 2 &&
                 freeCowSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Pig] > 2 &&
                 freePigSpace < 1) ||
                (player.Farm.RessourcePool.Animals[AnimalType.Horse] > 2 &&
                 freeHorseSpace < 1))
                value += fewAnimalSpacesGainedValue;
            //wenn wir eigentlich platz haben freue uns kurz an der stelle
            value += animalSpotsGainedValue * 2;
            var anzahl = (player.Farm.RessourcePool.Ressources[RessourceType.Wood] / 5) + (player.Farm.RessourcePool.Ressources[RessourceType.Stone] / 5);
            if (anzahl > player.Farm.StallBuilt)
                anzahl = player.Farm.StallBuilt;
            value *= anzahl;
            return value;
        }

        /// <summary>
        /// The second special building field scores -1 until the first is taken. The generic move
        /// loop in DoPlaceWorker skips both Sondergebaeude fields, so there these scores are not
        /// consulted; those fields are requested directly.
        /// </summary>
        protected float CalculateSondergebaeude(Player player, Game game, int index)
        {
            if (index == 2 && game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty)
                return -1;
            return sondergebäudeValue;
        }

        /// <summary>
        /// Same scheme as CalculateSchweineundSchafzucht: one cow, plus the pigs on the field with
        /// one spot reserved for the cow, and near-zero totals become -5.
        /// </summary>
        protected float CalculateRinderundSchweinezucht(Player player, Game game)
        {
            if (game.CurrentRound == 0)
                return -5;
            float value = CowValueGain(player, 1, 0);
            value += PigValueGain(player, game.ActionFields[ActionFieldType.RinderundSchweinezucht].RessourcePool.Animals[AnimalType.Pig], 1);
            if (Math.Abs(value) < 1.1f)
                value = -5;
            return value;
        }

        /// <summary>
        /// One horse plus the sheep on the field, with one spot reserved for the horse. Totals with
        /// absolute value below 1.1 are scored -5.
        /// </summary>
        protected float CalculatePferdeundSchafzucht(Player player, Game game)
        {
            if (game.CurrentRound == 0)
                return -5;
            float value = HorseValueGain(player, 1, 0);
            value += SheepValueGain(player, game.ActionFields[ActionFieldType.PferdeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep], 1);
            if (Math.Abs(value) < 1.1f)
                value = -5;
            return value;
        }

        /// <summary>
        /// Example: 3 wood with a Lagerstaette owned and wood still short gives 3 × 0 + 3 × 1 / 2 +
        /// 3 × 0.5 = 3. The shortfall bonus uses the whole amount, not just the part still missing.
        /// </summary>
        protected float RessourceValueGain(Player player, int amount, RessourceType ressourceType)
        {
            float value = 0;

            value += amount * ressourceGainMultiplicatorValue;
            //wenn wir ein lagerstätte gebaut haben dann sind zusätzlicher rohstoffe auch bissl mehr wert
            if (player.Farm.Buildings.Keys.Contains(BuildingType.Lagerstaette))
                value += amount * pointsGainedMultiplicatorValue / 2;
            int requiredRes = 0;
            switch (ressourceType)
            {
                case RessourceType.Wood:
                    requiredRes = requiredwood;
                    break;
                case RessourceType.Stone:
                    requiredRes = requiredstone;
                    break;
                case RessourceType.Reed:
                    requiredRes = requiredreed;
                    break;
            }
            if (requiredRes > 0)
            {
                //Aber wir bekommen bonus falls wir mehr ressourcen bekommen als wir brauchen
                value += amount * missingRessourcesMultiplicatorValue;
            }
            return value;
        }

        /// <summary>
        /// Clamps the number of sheep gained to free sheep plus Any space minus usedupspace. A zero
        /// or negative room therefore scores 0. Each sheep gained is worth one point, with extra
        /// points once the final flock reaches 8–10 (+1), 11–12 (+2) or 13+ (end − 10).
        /// </summary>
        protected float SheepValueGain(Player player, int amount, int usedupspace)
        {
            float value = 0;

            if(amount > freeSheepSpace + freeAnySpace - usedupspace)
            {
                amount = freeSheepSpace + freeAnySpace - usedupspace;
            }
            if (amount > 0)
            {
                value += amount * pointsGainedMultiplicatorValue;
                var end = amount + player.Farm.RessourcePool.Animals[AnimalType.Sheep];
                if (end > 7 && end < 11)
                {
                    value += pointsGainedMultiplicatorValue;
                }
                else if (end > 10 && end < 13)
                {
                    value += 2 * pointsGainedMultiplicatorValue;
                }
                else if (end > 12)
                {
                    value += (end - 10) * pointsGainedMultiplicatorValue;
                }

                // Breeding bonus: +4 when going from exactly one sheep to two or more, or from
                // zero to at least two. Example: owning 1 sheep, offered 3, with 2 free sheep
                // spaces and usedupspace 1, clamps to 1 sheep, giving 1 point, final flock 2, plus
                // 4 = 5.
                if (player.Farm.RessourcePool.Animals[AnimalType.Sheep] == 1 && amount > 0)
                    value += breedingAbilityBonus;
                if (player.Farm.RessourcePool.Animals[AnimalType.Sheep] == 0 && amount > 1)
                    value += breedingAbilityBonus;
            }
            return value;
        }

        /// <summary>
        /// Same structure as SheepValueGain with pig thresholds: 7–8 gives +1, 9–10 gives +2, and
        /// 11+ gives end − 8. For example, ending with 12 pigs adds 4 points on top of one point
        /// per pig gained.
        /// </summary>
        protected float PigValueGain(Player player, int amount, int usedupspace)
        {
            float value = 0;

            if (amount > freePigSpace + freeAnySpace - usedupspace)
            {
                amount = freePigSpace + freeAnySpace - usedupspace;
            }

            if (amount > 0)
            {
                value += amount * pointsGainedMultiplicatorValue;
                var end = amount + player.Farm.RessourcePool.Animals[AnimalType.Pig];
                if (end > 6 && end < 9)
                {
                    value += pointsGainedMultiplicatorValue;
                }
                else if (end > 8 && end < 11)
                {
                    value += 2 * pointsGainedMultiplicatorValue;
                }
                else if (end > 10)
                {
                    value += (end - 8) * pointsGainedMultiplicatorValue;
                }

                if (player.Farm.RessourcePool.Animals[AnimalType.Pig] == 1 && amount > 0)
                    value += breedingAbilityBonus;
                if (player.Farm.RessourcePool.Animals[AnimalType.Pig] == 0 && amount > 1)
                    value += breedingAbilityBonus;
            }
            return value;
        }

        /// <summary>
        /// Cow variant: final herd 6–7 adds +1, 8–9 adds +2, and 10+ adds end − 7, plus the same
        /// breeding bonus rules.
        /// </summary>
        protected float CowValueGain(Player player, int amount, int usedupspace)
        {
            float value = 0;
            if (amount > freeCowSpace + freeAnySpace - usedupspace)
            {
                amount = freeCowSpace + freeAnySpace - usedupspace;
            }
            if (amount > 0)
            {
                value += amount * pointsGainedMultiplicatorValue;
                var end = amount + player.Farm.RessourcePool.Animals[AnimalType.Cow];
                if (end > 5 && end < 8)
                {
                    value += pointsGainedMultiplicatorValue;
                }
                else if (end > 7 && end < 10)
                {
                    value += 2 * pointsGainedMultiplicatorValue;
                }
                else if (end > 9)
                {
                    value += (end - 7) * pointsGainedMultiplicatorValue;
                }

                if (player.Farm.RessourcePool.Animals[AnimalType.Cow] == 1 && amount > 0)
                    value += breedingAbilityBonus;
                if (player.Farm.RessourcePool.Animals[AnimalType.Cow] == 0 && amount > 1)
                    value += breedingAbilityBonus;
            }
            return value;
        }

        /// <summary>
        /// Horse variant with the lowest thresholds: 5–6 adds +1, 7–8 adds +2, and 9+ adds end − 6.
        /// </summary>
        protected float HorseValueGain(Player player, int amount, int usedupspace)
        {
            float value = 0;
            if (amount > freeHorseSpace + freeAnySpace - usedupspace)
            {
                amount = freeHorseSpace + freeAnySpace - usedupspace;
            }
            if (amount > 0)
            {
                value += amount * pointsGainedMultiplicatorValue;
                var end = amount + player.Farm.RessourcePool.Animals[AnimalType.Horse];
                if (end > 4 && end < 7)
                {
                    value += pointsGainedMultiplicatorValue;
                }
                else if (end > 6 && end < 9)
                {
                    value += 2 * pointsGainedMultiplicatorValue;
                }
                else if (end > 8)
                {
                    value += (end - 6) * pointsGainedMultiplicatorValue;
                }
                if (player.Farm.RessourcePool.Animals[AnimalType.Horse] == 1 && amount > 0)
                    value += breedingAbilityBonus;
                if (player.Farm.RessourcePool.Animals[AnimalType.Horse] == 0 && amount > 1)
                    value += breedingAbilityBonus;
            }
            return value;
        }

        /// <summary>
        /// Recomputes all free-space fields from scratch, so it must run before any Calculate*
        /// scoring that reads them. DoPlaceWorker calls it on every turn that gets past its early
        /// Lagerstaette check.
        /// </summary>
        protected void CalculateAnimalOpenSpaces(Player player)
        {
            maxSpaceWithoutTrog = freeSheepSpace = freePigSpace = freeHorseSpace = freeCowSpace = freeAnySpace = 0;
            bestFutterTrogId = -1;

            foreach (var farmfield in player.Farm.FarmFields.Values)
            {
                int spacewithouttrog = 0;

                foreach (var capacity in farmfield.AnimalCapacities)
                {
                    switch (capacity.Key)
                    {
                        case AnimalType.Any:
                            freeAnySpace += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                            break;
                        case AnimalType.Sheep:
                            freeSheepSpace += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                            break;
                        case AnimalType.Cow:
                            freeCowSpace += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                            break;
                        case AnimalType.Pig:
                            freePigSpace += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                            break;
                        case AnimalType.Horse:
                            freeHorseSpace += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                            break;
                        default:
                            break;
                    }
                    // Sums unused capacity over every capacity key of the field, including Any and
                    // any other types, as the trough candidate measure.
                    spacewithouttrog += farmfield.UnusedFieldAnimalCapacity(capacity.Key);
                }

                // A strictly larger trough-less field replaces the candidate. Ties keep the
                // earlier field in dictionary order.
                if (!farmfield.FutterTrog && spacewithouttrog > maxSpaceWithoutTrog)
                {
                    maxSpaceWithoutTrog = spacewithouttrog;
                    bestFutterTrogId = farmfield.Id;
                }
                else if (bestFutterTrogId == -1 && farmfield.Building == BuildingType.None)
                {
                    bestFutterTrogId = farmfield.Id;  //für den fall dass wir nirgends tiere einsortieren können
                }
            }
        }

        /// <summary>
        /// The first field holding one of the four house buildings is the origin (0,0) for every
        /// template coordinate. Throws when no such field exists, so every goal coordinate lookup
        /// depends on the farm containing a house.
        /// </summary>
        protected FarmField GetStartingFarmField(Player player)
        {
            foreach (var farmfield in player.Farm.FarmFields.Values)
            {
                if (farmfield.Building == BuildingType.Wohnhuette ||
                    farmfield.Building == BuildingType.Blockhuette ||
                    farmfield.Building == BuildingType.Wohnstallhaus ||
                    farmfield.Building == BuildingType.Fachwerkhaus)
                    return farmfield;
            }
            throw new Exception("AI cant find the starting farmfield");
        }

        /// <summary>
        /// Returns true when nothing (more) can be placed. Returns false after sending exactly one
        /// place request, or when rearranging failed. Types are tried in the order horse, cow, pig,
        /// sheep, apart from the two-type swap below.
        /// </summary>
        protected bool PlaceAllPossible(Game game, Player player, IABVMessageManager messageManager)
        {
            var unplacedAnimals = PlayerController.GetUnplacedAnimals(player);
            List<AnimalType> animalTypes = new List<AnimalType>();
            if (unplacedAnimals.ContainsKey(AnimalType.Horse))
                animalTypes.Add(AnimalType.Horse);
            if (unplacedAnimals.ContainsKey(AnimalType.Cow))
                animalTypes.Add(AnimalType.Cow);
            if (unplacedAnimals.ContainsKey(AnimalType.Pig))
                animalTypes.Add(AnimalType.Pig);
            if (unplacedAnimals.ContainsKey(AnimalType.Sheep))
                animalTypes.Add(AnimalType.Sheep);
            if (animalTypes.Count == 0)
                return true;

            // Types in justremoved are filtered out only while other types remain. Example:
            // unplaced horse and sheep with sheep just removed leaves [horse]; its count of 1
            // equals justremoved's 1, which sends the method into OptimizeAnimals below.
            if (animalTypes.Count > justremoved.Count)
            {
                foreach (var removed in justremoved)
                {
                    if (animalTypes.Contains(removed))
                        animalTypes.Remove(removed);
                }
            }
            // When the remaining types match justremoved in number, the failsafe is set before
            // optimizing, so OptimizeAnimals cannot remove a lone animal again. The recursive call
            // only happens after a rearrangement that sent no request.
            if (animalTypes.Count == justremoved.Count)
            {
                optimizeloopfailsafe = true;
                if (OptimizeAnimals(game, player, messageManager))
                    return PlaceAllPossible(game, player, messageManager);
                return false;
            }

            // With exactly two types, the one with more unplaced animals goes first. So does the
            // second type when it has exactly one animal placed and the first does not.
            if (animalTypes.Count == 2)
            {
                if (unplacedAnimals[animalTypes[1]] > unplacedAnimals[animalTypes[0]] ||
                    (player.Farm.PlacedAnimals[animalTypes[1]] == 1 && player.Farm.PlacedAnimals[animalTypes[0]] != 1))
                {
                    var reverse = animalTypes[1];
                    animalTypes[1] = animalTypes[0];
                    animalTypes[0] = reverse;
                }
            }
            var capacities = new Dictionary<int, int>();
            var freeanycapacities = new Dictionary<int, int>();
            var bestanycapacity = -1;
            var bestanycapacityfree = 0;
            foreach (var animaltype in animalTypes)
            {
                capacities.Clear();
                freeanycapacities.Clear();
                bestanycapacity = -1;
                bestanycapacityfree = 0;
                // Fields with type-specific free room go into capacities. Others are checked for
                // free Any room, and the Any field with the most free room is remembered
                // separately from the rest.
                foreach (var potentialfarmfield in player.Farm.FarmFields)
                {
                    var capacity = potentialfarmfield.Value.UnusedFieldAnimalCapacity(animaltype);
                    if (capacity > 0)
                        capacities.Add(potentialfarmfield.Key, capacity);
                    else
                    {
                        capacity = potentialfarmfield.Value.UnusedFieldAnimalCapacity(AnimalType.Any);
                        if (capacity > 0)
                        {
                            if (capacity > bestanycapacityfree)
                            {
                                bestanycapacityfree = capacity;
                                bestanycapacity = potentialfarmfield.Key;
                            }
                            freeanycapacities.Add(potentialfarmfield.Key, capacity);
                        }
                    }
                }
                var bestcapacity = -1;
                var bestcapacityfree = 0;
                // Among fields that can take at least one animal, the one with the largest total
                // capacity for the type wins, not the one with the most free room. This keeps
                // animals together in big pens.
                foreach (var potentialfarmadded in capacities)
                {
                    var addamount = potentialfarmadded.Value;
                    //wenn wir nich genug haben nimm alle tiere
                    if (unplacedAnimals[animaltype] < potentialfarmadded.Value)
                        addamount = unplacedAnimals[animaltype];
                    //wenn wir mindestens 1 tier rein kriegen und figure grösser ist
                    if (addamount > 0 && player.Farm.FarmFields[potentialfarmadded.Key].AnimalCapacities[animaltype] > bestcapacityfree)
                    {
                        bestcapacityfree = player.Farm.FarmFields[potentialfarmadded.Key].AnimalCapacities[animaltype];
                        bestcapacity = potentialfarmadded.Key;
                    }
                }
                if (bestcapacity != -1)
                {
                    var finaladdamount = capacities[bestcapacity];

                    //wenn wir nich genug haben nimm alle tiere
                    if (unplacedAnimals[animaltype] < capacities[bestcapacity])
                        finaladdamount = unplacedAnimals[animaltype];
                    var currentpresent = 0;
                    if (game.Players[player.Id].Farm.FarmFields[bestcapacity].CurrentAnimalsPresent.ContainsKey(animaltype))
                        currentpresent = game.Players[player.Id].Farm.FarmFields[bestcapacity].CurrentAnimalsPresent[animaltype];
                    // Sends the request only if the player owns enough unplaced animals of the
                    // type and the field has room left. One request per call; the method returns
                    // false so the caller re-enters once the game has applied it.
                    if (player.Farm.RessourcePool.Animals[animaltype] - finaladdamount >= player.Farm.PlacedAnimals[animaltype] &&
                        game.Players[player.Id].Farm.FarmFields[bestcapacity].AnimalCapacities[animaltype] - currentpresent >= finaladdamount)
                    {
                        messageManager.RequestPlaceAnimal(player.Id, animaltype, finaladdamount, bestcapacity);
                        return false;
                    }
                }

                if (unplacedAnimals[animaltype] == 0)
                    continue;
                var anyamount = bestanycapacityfree;
                //wenn wir nich genug haben nimm alle tiere
                if (unplacedAnimals[animaltype] < anyamount)
                    anyamount = unplacedAnimals[animaltype];
                //wenn wir mindestens 1 tier rein kriegen und generel welche verwenden
                if (anyamount > 0)
                {
                    // The Any-capacity fallback compares the field's total Any capacity, not its
                    // remaining room, with the amount to place.
                    if (player.Farm.RessourcePool.Animals[animaltype] - anyamount >= player.Farm.PlacedAnimals[animaltype] &&
                        game.Players[player.Id].Farm.FarmFields[bestanycapacity].AnimalCapacities[AnimalType.Any] >= anyamount)
                    {
                        messageManager.RequestPlaceAnimal(player.Id, animaltype, anyamount, bestanycapacity);
                        return false;
                    }
                }
                //wenns nicht klappt entferne den und nimm den nächten
                freeanycapacities.Remove(bestanycapacity);
                if (unplacedAnimals[animaltype] == 0)
                    continue;

                foreach (var potentialfarmanycapacity in freeanycapacities)
                {
                    var finaladdamount = potentialfarmanycapacity.Value;

                    //wenn wir nich genug haben nimm alle tiere
                    if (unplacedAnimals[animaltype] < potentialfarmanycapacity.Value)
                        finaladdamount = unplacedAnimals[animaltype];
                    //wenn wir mindestens 1 tier rein kriegen
                    if (finaladdamount > 0)
                    {
                        if (player.Farm.RessourcePool.Animals[animaltype] - finaladdamount >= player.Farm.PlacedAnimals[animaltype] &&
                            game.Players[player.Id].Farm.FarmFields[potentialfarmanycapacity.Key].AnimalCapacities[AnimalType.Any] >= finaladdamount)
                        {
                            messageManager.RequestPlaceAnimal(player.Id, animaltype, finaladdamount, potentialfarmanycapacity.Key);
                            return false;
                        }
                    }
                    if (unplacedAnimals[animaltype] == 0)
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Phase handler. Returns at once if the game ended or the game is already placing animals.
        /// Each call advances placement by at most one request. The turn ends only after
        /// PlaceAllPossible and OptimizeAnimals both report nothing left to do, or on a later call
        /// once all animals are placed.
        /// </summary>
        public void DoBreedingPhase(Game game, Player player, IABVMessageManager messageManager)
        {
            placinganimals = true;

            if (game.MetaGameInfos.GameEnded || game.PlacingAnimals)
                return;
            var unplacedAnimals = PlayerController.GetUnplacedAnimals(player);
            if (unplacedAnimals.Count > 0)
            {
                optimizedanimalsthisround = true;
                if (PlaceAllPossible(game, player, messageManager))
                {
                    if (OptimizeAnimals(game, player, messageManager))
                    {
                        if (game.MetaGameInfos.GameEnded)
                            return;
                        messageManager.RequestEndTurn(player.Id);
                        placinganimals = false;
                    }
                }
            }
            else if (optimizedanimalsthisround)
            {
                if (game.MetaGameInfos.GameEnded)
                    return;
                messageManager.RequestEndTurn(player.Id);
                optimizedanimalsthisround = false;
                placinganimals = false;
            }
        }

        public virtual void DoPlaceWorker(Game game, Player player, IABVMessageManager messageManager)
        {
            // Goals are built only once, at round 0, when no worker has been placed yet this
            // round.
            if (game.GamePhase == GamePhase.End)
                return;
            List<IABVAIGoal> goals;

            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;

            if (game.CurrentRound == 0 && player.WorkerPerRound == player.ActionsLeft)
                InitializeGoals(goals);

            // Without goals, an affordable Lagerstaette is taken through whichever Sondergebaeude
            // field is free first.
            if (goals.Count == 0 && game.AvailableBuildings.Contains(BuildingType.Lagerstaette) &&
                   CanBuySpecial(game, player, BuildingType.Lagerstaette))
            {
                if (game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                    return;
                }

                if (game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                    return;
                }
            }

            // Per-turn reset. Animal flags and justremoved are cleared here so breeding and
            // optimizing start fresh after the next worker action.
            optimizedanimalsthisround = false;
            justremoved.Clear();
            optimizeloopfailsafe = false;

            CalculateAnimalOpenSpaces(player);
            needcowplace = false;
            needhorseplace = false;
            needsheepplace = false;
            needpigplace = false;
            needfreespace = 0;
            // With one or no workers left, securing animals comes before goals. DoGetAnimals
            // returns true only after sending a request.
            if (player.ActionsLeft < 2)
            {
                if (DoGetAnimals(game, player, messageManager))
                    return;
            }

            //wenn wir nur noch eine mal legen dann lieber auf animals oder gebäude setzen
            if (player.ActionsLeft == 1 &&
                (goals.Count == 0 ||
                 ((goals[0].GoalType != ABVAIGoalType.Building || player.Farm.RessourcePool.Ressources[RessourceType.Stone] < 3 || player.Farm.RessourcePool.Ressources[RessourceType.Reed] < 1 || game.ActionFields[ActionFieldType.Stallbau].OccupiedBy != Guid.Empty) &&
                  (!(goals[0].GoalType == ABVAIGoalType.Borders && player.Farm.RessourcePool.Ressources[RessourceType.Wood] >= ((AIBorderGoal)goals[0]).Amount) || game.ActionFields[ActionFieldType.Zaeune].OccupiedBy != Guid.Empty))))
            {
                // This block runs only on the last worker when the current goal cannot be done
                // right now: there is no Building goal with 3 stone, 1 reed and a free Stallbau,
                // and no Borders goal with enough wood and a free Zaeune. Each type with more than
                // one animal placed and no free type-specific space counts as one missing place.
                if (player.Farm.PlacedAnimals[AnimalType.Cow] > 1 && freeCowSpace == 0)
                {
                    needfreespace++;
                    needcowplace = true;
                }
                if (player.Farm.PlacedAnimals[AnimalType.Horse] > 1 && freeHorseSpace == 0)
                {
                    needfreespace++;
                    needhorseplace = true;
                }
                if (player.Farm.PlacedAnimals[AnimalType.Sheep] > 1 && freeSheepSpace == 0)
                {
                    needfreespace++;
                    needsheepplace = true;
                }
                if (player.Farm.PlacedAnimals[AnimalType.Pig] > 1 && freePigSpace == 0)
                {
                    needfreespace++;
                    needpigplace = true;
                }
                // Free Any space covers missing places first. Example: cows and sheep both lacking
                // room with one Any space gives 2 − 1 = 1.
                needfreespace -= freeAnySpace;
                if (needfreespace < 0)
                    needfreespace = 0;

                //wenn wir gerade für animals plätze zusätzliche plätze produzieren müssen wir eben futtertröge bauen
                if (needfreespace > 0 && game.ActionFields[ActionFieldType.Futtertrog].OccupiedBy == Guid.Empty &&
                    game.FutterTrogLeft > 0 &&
                    PreconditionController.EvaluatePrecondition(new FreeFutterTrogFieldPrecondition(), game, player, true))
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Futtertrog);
                    return;
                }

                //falls das auch net geht bau noch nen stall wenns geht aber nur wenn wir einer hin machen können
                if (needfreespace > 0 && player.Farm.StallBuilt > 0 && game.AvailableBuildings.Contains(BuildingType.Liegestallung)
                    && (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 2 || player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 2)
                    && (game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty || game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty))
                {
                    if (game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty)
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                    else
                        messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                    return;
                }

                //falls das auch net geht bau noch nen stall wenns geht aber normalen (wird benutzt wenn es einfach keine platzer animalfields mehr gibt
                if (needfreespace > 0 && player.Farm.StallBuilt > 0 &&
                    (player.Farm.RessourcePool.Ressources[RessourceType.Stone] > 4 || player.Farm.RessourcePool.Ressources[RessourceType.Wood] > 4)
                    && game.ActionFields[ActionFieldType.Stallungen].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallungen);
                    return;
                }

                // Zeroed so that DoChooseSpecialBuilding, called after a worker goes to a
                // Sondergebaeude field by another path, does not force Liegestallung.
                needfreespace = 0;

                //auf zucht setzen falls wir nur 1 von der animalart haben und platz für sie klar geht
                //wenn wir nur 1 pferd haben und wir irgendwie noch platz haben wird auf pferde gesetzt
                if (player.Farm.PlacedAnimals[AnimalType.Horse] == 1 && (freeHorseSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.PferdeundSchafzucht].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.PferdeundSchafzucht);
                    return;
                }
                //wenn wir nur 1 kuh haben und wir irgendwie noch platz haben wird auf kuh gesetzt
                if (player.Farm.PlacedAnimals[AnimalType.Cow] == 1 && (freeCowSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.RinderundSchweinezucht].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
                    return;
                }
                //wenn wir nur 1 schwein haben und wir irgendwie noch platz haben wird auf schwein gesetzt
                if (player.Farm.PlacedAnimals[AnimalType.Pig] == 1 && (freePigSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.SchweizeundSchafzucht].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.SchweizeundSchafzucht);
                    return;
                }
                //wenn wir nur 1 schwein haben und wir irgendwie noch platz haben und wir auf action 2 mehr schweine als 0 haben wird auch auf action 2 geguckt
                if (player.Farm.PlacedAnimals[AnimalType.Pig] == 1 && (freePigSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.RinderundSchweinezucht].OccupiedBy == Guid.Empty && game.ActionFields[ActionFieldType.RinderundSchweinezucht].RessourcePool.Animals[AnimalType.Pig] > 0)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
                    return;
                }
                //wenn wir nur 1 schaf haben und wir irgendwie noch platz haben und wir auf action 2 mehr schweine als 0 haben wird auch auf action 2 geguckt
                if (player.Farm.PlacedAnimals[AnimalType.Sheep] == 1 && (freeSheepSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.SchweizeundSchafzucht].OccupiedBy == Guid.Empty && game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > 0)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.SchweizeundSchafzucht);
                    return;
                }
                //oder bei action 3
                if (player.Farm.PlacedAnimals[AnimalType.Sheep] == 1 && (freeSheepSpace > 0 || freeAnySpace > 0) &&
                    game.ActionFields[ActionFieldType.Dorfteich].OccupiedBy == Guid.Empty && game.ActionFields[ActionFieldType.Dorfteich].RessourcePool.Animals[AnimalType.Sheep] > 0)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Dorfteich);
                    return;
                }
            }

            // Counts every Row goal still pending, not just the current one.
            var reqexpansions = 0;
            foreach (var goal in goals)
            {
                if (goal.GoalType == ABVAIGoalType.Row)
                    reqexpansions++;
            }

            // When the farm fields left to earn barely cover the planned expansions, Erweitern is
            // taken early, or StartspielerHolz when Erweitern is occupied. Example: 2 Row goals
            // and 2 fields left gives 2 < 3, so this path triggers; with 3 left it does not.
            if (goforexpansions && reqexpansions > 0 && game.EarnFarmFieldsLeft < reqexpansions + 1)
            {
                if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                    return;
                }
                if (game.StartPlayer != player.Id && game.ActionFields[ActionFieldType.StartspielerHolz].OccupiedBy == Guid.Empty)
                {
                    messageManager.RequestPlaceWorker(player.Id, ActionFieldType.StartspielerHolz);
                    return;
                }
            }

            needfreespace = 0;

            //wir schauhen als erstes auf folgende Züge
            if (goals.Count != 0)
            {
                // Goal-driven move for goals[0]. Every case either requests a field and returns,
                // or breaks to the generic scoring below.
                var currentgoal = goals[0];
                switch (currentgoal.GoalType)
                {
                    case ABVAIGoalType.Row:
                        if (game.ActionFields[ActionFieldType.Erweitern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Erweitern);
                            return;
                        }
                        break;
                    case ABVAIGoalType.Building:
                        var buildingGoal = (AIBuildingGoal)currentgoal;
                        // This rewrites the goal object in the list, so the change persists. A
                        // Stall goal becomes None when no stalls remain, and None becomes
                        // Lagerstaette while one is available.
                        if (buildingGoal.BuildingType == BuildingType.Stall &&
                            game.StallStallungLeft == 0)
                            buildingGoal.BuildingType = BuildingType.None;
                        //falls lagerstätte gesetzt wird aber wir sie nicht kriegen können ersetzen wir sie durch none um auf special building zu schauen
                        if (buildingGoal.BuildingType == BuildingType.None && game.AvailableBuildings.Contains(BuildingType.Lagerstaette))
                            buildingGoal.BuildingType = BuildingType.Lagerstaette;
                        // Stallbau needs 3 stone and 1 reed, the same cost GetGoalRessourceCost
                        // assumes for a Stall goal, plus a free field and stalls left in supply.
                        if ((((buildingGoal.BuildingType == BuildingType.Stall || buildingGoal.BuildingType == BuildingType.None) &&
                             player.Farm.RessourcePool.Ressources[RessourceType.Stone] >= 3 &&
                             player.Farm.RessourcePool.Ressources[RessourceType.Reed] >= 1) &&
                            game.ActionFields[ActionFieldType.Stallbau].OccupiedBy == Guid.Empty) &&
                            game.StallStallungLeft > 0)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Stallbau);
                            return;
                        }
                        // Other building types go through a Sondergebaeude field once
                        // CanBuySpecial confirms the target, or any building for None, can be
                        // afforded.
                        if (buildingGoal.BuildingType != BuildingType.Stall && CanBuySpecial(game, player, buildingGoal.BuildingType))
                        {
                            if (game.ActionFields[ActionFieldType.Sondergebaeude1].OccupiedBy == Guid.Empty)
                            {
                                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude1);
                                return;
                            }

                            if (game.ActionFields[ActionFieldType.Sondergebaeude2].OccupiedBy == Guid.Empty)
                            {
                                messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Sondergebaeude2);
                                return;
                            }
                        }
                        break;
                    case ABVAIGoalType.Borders:
                        var borderGoal = (AIBorderGoal)currentgoal;
                        // A Borders goal with no free border space left is dropped, and the
                        // generic scoring picks a move instead.
                        if (!PreconditionController.EvaluatePrecondition(new FreeBorderSpacePrecondition(), game, player, true))
                        {
                            goals.Remove(currentgoal);
                            break;
                        }

                        // Up to 2 borders go to Mauern directly. Exactly 3 go to Mauern only with
                        // at least 2 stone. Otherwise Zaeune is taken when wood covers one per
                        // border.
                        if (borderGoal.Amount <= 2 &&
                            game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                            return;
                        }
                        if (borderGoal.Amount == 3 && player.Farm.RessourcePool.Ressources[RessourceType.Stone] >= 2 &&
                            game.ActionFields[ActionFieldType.Mauern].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Mauern);
                            return;
                        }
                        if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] >= borderGoal.Amount &&
                            game.ActionFields[ActionFieldType.Zaeune].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Zaeune);
                            return;
                        }

                        break;
                    case ABVAIGoalType.Throughs:
                        // A trough goal is dropped when the supply is empty or no field can take a
                        // trough.
                        if (game.FutterTrogLeft == 0 || !PreconditionController.EvaluatePrecondition(new FreeFutterTrogFieldPrecondition(), game, player, true))
                        {
                            goals.Remove(currentgoal);
                            break;
                        }
                        var futtertrogGoal = (AIThroughGoal)currentgoal;
                        //wir durchsuchen liste checken ob framfield besitzt wenn so ist dieser schon erledigt
                        for (var i = futtertrogGoal.Amount - 1; i >= 0; i--)
                        {
                            var position = futtertrogGoal.Positions[i];
                            var fieldtocheck = GetStartingFarmField(player);
                            //x fetsellen
                            var xcop = position.FieldPosX;
                            while (xcop != 0)
                            {
                                if (xcop < 0)
                                {
                                    fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Left]].
                                                            GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                                    xcop++;
                                }
                                else
                                {
                                    fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Right]].
                                                            GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                                    xcop--;
                                }
                            }

                            //y fetsellen
                            var ycop = position.FieldPosY;
                            while (ycop != 0)
                            {
                                if (ycop > 0)
                                {
                                    fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Top]].
                                                            GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                                    ycop--;
                                }
                            }

                            if (fieldtocheck.FutterTrog)
                            {
                                futtertrogGoal.Positions.Remove(position);
                                futtertrogGoal.Amount--;
                            }
                        }
                        // When every planned trough is already built, the goal is removed and the
                        // decision restarts with the next goal. The recursive call sends this
                        // call's only request.
                        if (futtertrogGoal.Amount == 0)
                        {
                            goals.Remove(futtertrogGoal);
                            DoPlaceWorker(game, player, messageManager);
                            return;
                        }
                        // Example: 3 troughs still planned need (3 − 1) × 3 = 6 wood.
                        var neededWood = (futtertrogGoal.Amount - 1) * 3; //das erst ist kostenlos
                        if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] >= neededWood &&
                            game.ActionFields[ActionFieldType.Futtertrog].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Futtertrog);
                            return;
                        }

                        break;
                }
            }

            //sonst versuche was vernüftiges zu kriegen
            //schritt 1 nach was schauen was wir auf diese goal zubaut
            var firstressourcegoal = goals.FirstOrDefault(g=>g.GoalType != ABVAIGoalType.Row);
            requiredreed = 0;
            requiredwood = 0;
            requiredstone = 0;
            if (firstressourcegoal != null)
            {
                GetGoalRessourceCost(game, firstressourcegoal);
                //wenn wir nichts brauchen schauen wir nich anderes ziel mit ressourcen an (man verzögerung ersa)
                if (requiredreed == 0 && requiredstone == 0 && requiredwood == 0)
                {
                    var firstressourcegoal2 = goals.FirstOrDefault(g=>g.GoalType != ABVAIGoalType.Row && g!=firstressourcegoal);
                    if (firstressourcegoal2 != null)
                    {
                        GetGoalRessourceCost(game, firstressourcegoal2);
                    }
                }
            }
            //berechne required minus das was wir schon haben 
            requiredreed -= player.Farm.RessourcePool.Ressources[RessourceType.Reed];
            requiredwood -= player.Farm.RessourcePool.Ressources[RessourceType.Wood];
            requiredstone -= player.Farm.RessourcePool.Ressources[RessourceType.Stone];
            if (requiredreed < 0)
                requiredreed = 0;
            if (requiredwood < 0)
                requiredwood = 0;
            if (requiredstone < 0)
                requiredstone = 0;


            //schritt 2 alle möglichen züge raussuchen
            var moves = new List<AIActionFieldValue>();
            // Candidate moves are the unoccupied fields, excluding both Sondergebaeude fields. A
            // field is also excluded when any of its on-use actions has a blocking precondition
            // that fails for this player.
            foreach (var actionfield in game.ActionFields)
            {
                if (actionfield.Value.OccupiedBy != Guid.Empty
                    || actionfield.Key == ActionFieldType.Sondergebaeude1 ||
                    actionfield.Key == ActionFieldType.Sondergebaeude2) continue;
                var playable = true;
                foreach (var actionOnFieldUse in actionfield.Value.OnUseAction)
                {
                    if (actionOnFieldUse.Preconditions != null)
                    {
                        foreach (var precondition in actionOnFieldUse.Preconditions)
                        {
                            if (!PreconditionController.EvaluatePrecondition(precondition, game, player, true) && precondition.Blocking)
                            {
                                playable = false;
                                break;
                            }
                        }
                        if (!playable) break;
                    }
                }
                if (!playable) continue;
                var value = CalculateActionFieldValue(actionfield.Key, player, game);
                moves.Add(new AIActionFieldValue
                {
                    ActionFieldType = actionfield.Key,
                    Value = value
                });
            }

            //schrtitt3 sortiere die moves nach größe
            moves.Sort((value1, value2) =>
            {
                if (value1.Value == value2.Value)
                    return 0;
                if (value1.Value > value2.Value)
                {
                    return -1;
                }
                return 1;
            });

            messageManager.RequestPlaceWorker(player.Id, moves[0].ActionFieldType);
        }

        /// <summary>
        /// Returns true only after requesting a worker on an animal field. Round 0 is skipped.
        /// Types are visited from the least free capacity (capacity minus owned) to the most.
        /// </summary>
        protected bool DoGetAnimals(Game game, Player player, IABVMessageManager messageManager)
        {
            if (game.CurrentRound == 0)
                return false;
            //tiere in reihenfolge wo wir die anteil zu den plätzen am geringsten haben
            var playerFarmCapacity = FarmController.GetAnimalCapacities(player.Farm);
            var anteile = new List<KeyValuePair<AnimalType, int>>
            {
                new KeyValuePair<AnimalType, int>(AnimalType.Sheep,
                    (playerFarmCapacity[AnimalType.Sheep] - player.Farm.RessourcePool.Animals[AnimalType.Sheep])),

                new KeyValuePair<AnimalType, int>(AnimalType.Pig,
                    (playerFarmCapacity[AnimalType.Pig] - player.Farm.RessourcePool.Animals[AnimalType.Pig])),
                new KeyValuePair<AnimalType, int>(AnimalType.Cow,
                    (playerFarmCapacity[AnimalType.Cow] - player.Farm.RessourcePool.Animals[AnimalType.Cow])),
                new KeyValuePair<AnimalType, int>(AnimalType.Horse,
                    (playerFarmCapacity[AnimalType.Horse] - player.Farm.RessourcePool.Animals[AnimalType.Horse]))
            };
            anteile.Sort((x, y) => x.Value.CompareTo(y.Value));
            foreach (var anteil in anteile)
            {
                switch (anteil.Key)
                {
                    case AnimalType.Horse:
                        // A type is skipped when at most 2 of its own spaces are free and at most
                        // 1 Any space exists. Example: horse capacity 3 with 1 owned and 1 Any
                        // space leaves 2 ≤ 2 and 1 ≤ 1, so horses are skipped.
                        if (playerFarmCapacity[AnimalType.Horse] - player.Farm.RessourcePool.Animals[AnimalType.Horse] <= 2 &&
                            playerFarmCapacity[AnimalType.Any] <= 1)
                            continue;
                        if (game.ActionFields[ActionFieldType.PferdeundSchafzucht].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.PferdeundSchafzucht);
                            return true;
                        }
                        break;
                    case AnimalType.Cow:
                        if (playerFarmCapacity[AnimalType.Cow] - player.Farm.RessourcePool.Animals[AnimalType.Cow] <= 2 &&
                            playerFarmCapacity[AnimalType.Any] <= 1)
                            continue;
                        if (game.ActionFields[ActionFieldType.RinderundSchweinezucht].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
                            return true;
                        }
                        break;
                    case AnimalType.Pig:
                        if (playerFarmCapacity[AnimalType.Pig] - player.Farm.RessourcePool.Animals[AnimalType.Pig] <= 2 &&
                            playerFarmCapacity[AnimalType.Any] <= 1)
                            continue;

                        // Pigs go to RinderundSchweinezucht only when it holds more pigs than
                        // SchweizeundSchafzucht; otherwise SchweizeundSchafzucht is used.
                        if (game.ActionFields[ActionFieldType.RinderundSchweinezucht].OccupiedBy == Guid.Empty &&
                        game.ActionFields[ActionFieldType.RinderundSchweinezucht].RessourcePool.Animals[AnimalType.Pig] > game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Pig])
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.RinderundSchweinezucht);
                            return true;
                        }

                        if (game.ActionFields[ActionFieldType.SchweizeundSchafzucht].OccupiedBy == Guid.Empty)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.SchweizeundSchafzucht);
                            return true;
                        }

                        break;
                    case AnimalType.Sheep:
                        if (playerFarmCapacity[AnimalType.Sheep] - player.Farm.RessourcePool.Animals[AnimalType.Sheep] <= 2 &&
                            playerFarmCapacity[AnimalType.Any] <= 1)
                            continue;
                        // Sheep go to whichever of PferdeundSchafzucht, SchweizeundSchafzucht and
                        // Dorfteich holds strictly the most sheep, in that order of checking.
                        // Dorfteich is the last resort whenever it holds any sheep.
                        if (game.ActionFields[ActionFieldType.PferdeundSchafzucht].OccupiedBy == Guid.Empty &&
                            game.ActionFields[ActionFieldType.PferdeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep]
                            && game.ActionFields[ActionFieldType.PferdeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > game.ActionFields[ActionFieldType.Dorfteich].RessourcePool.Animals[AnimalType.Sheep])
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.PferdeundSchafzucht);
                            return true;
                        }
                        if (game.ActionFields[ActionFieldType.SchweizeundSchafzucht].OccupiedBy == Guid.Empty &&
                            game.ActionFields[ActionFieldType.SchweizeundSchafzucht].RessourcePool.Animals[AnimalType.Sheep] > game.ActionFields[ActionFieldType.Dorfteich].RessourcePool.Animals[AnimalType.Sheep])
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.SchweizeundSchafzucht);
                            return true;
                        }
                        //beim schaf kann das sogar für pre tier generierung sein
                        if (game.ActionFields[ActionFieldType.Dorfteich].OccupiedBy == Guid.Empty &&
                            game.ActionFields[ActionFieldType.Dorfteich].RessourcePool.Animals[AnimalType.Sheep] > 0)
                        {
                            messageManager.RequestPlaceWorker(player.Id, ActionFieldType.Dorfteich);
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Only raises the required* fields and never resets them. DoPlaceWorker zeroes them first,
        /// and calls this a second time only when the first goal set all three to zero. Row goals
        /// and unknown types add nothing.
        /// </summary>
        protected void GetGoalRessourceCost(Game game, IABVAIGoal firstressourcegoal)
        {
            switch (firstressourcegoal.GoalType)
            {
                case ABVAIGoalType.Borders:
                    var borderGoal = (AIBorderGoal)firstressourcegoal;
                    requiredwood = borderGoal.Amount;
                    // Three borders are paid with wood plus 2 stone when Mauern is used, matching
                    // the threshold in DoPlaceWorker.
                    if (borderGoal.Amount == 3)
                        requiredstone = 2;
                    break;
                case ABVAIGoalType.Building:
                    var buildingGoal = (AIBuildingGoal)firstressourcegoal;
                    if (buildingGoal.BuildingType == BuildingType.Stall)
                    {
                        requiredreed = 1;
                        requiredstone = 3;
                    }
                    else if (game.AvailableBuildings.Contains(buildingGoal.BuildingType))
                    {
                        var building = game.AllBuildings[buildingGoal.BuildingType];
                        if (building.BuildAction.ActionType == ActionType.PayRessource)
                        {
                            var buildingAction = (PayRessourceAction)building.BuildAction;
                            if (buildingAction.PayDictionary.ContainsKey(RessourceType.Reed))
                                requiredreed = buildingAction.PayDictionary[RessourceType.Reed];
                            if (buildingAction.PayDictionary.ContainsKey(RessourceType.Wood))
                                requiredwood = buildingAction.PayDictionary[RessourceType.Wood];
                            if (buildingAction.PayDictionary.ContainsKey(RessourceType.Stone))
                                requiredstone = buildingAction.PayDictionary[RessourceType.Stone];
                        }
                    }
                    else
                    {
                        requiredreed = 1;
                        requiredstone = 3;
                        requiredwood = 2;
                    }
                    break;
                case ABVAIGoalType.Throughs:
                    var throughGoal = (AIThroughGoal)firstressourcegoal;
                    // The first trough is free and each further one costs 3 wood. A one-trough
                    // goal therefore needs no wood.
                    requiredwood = (throughGoal.Amount - 1) * 3;
                    break;
            }
        }

        /// <summary>
        /// Same placement loop as DoBreedingPhase, but it finishes by ending the action, and only
        /// while this player is the current player. When no animals are waiting, the action ends at
        /// once, without needing a prior round of placement.
        /// </summary>
        public void DoActionDone(Game game, Player player, IABVMessageManager messageManager)
        {
            placinganimals = true;

            if (game.MetaGameInfos.GameEnded || game.PlacingAnimals)
                return;
            var unplacedAnimals = PlayerController.GetUnplacedAnimals(player);
            if (unplacedAnimals.Count > 0)
            {
                optimizedanimalsthisround = true;
                if (PlaceAllPossible(game, player, messageManager))
                {
                    if (OptimizeAnimals(game, player, messageManager))
                    {
                        if (game.MetaGameInfos.GameEnded) return;
                        if (game.CurrentPlayer == player.Id)
                            messageManager.RequestEndAction(player.Id);
                        placinganimals = false;
                    }
                }
            }
            else
            {
                if (game.MetaGameInfos.GameEnded) return;
                optimizedanimalsthisround = false;
                if (game.CurrentPlayer == player.Id)
                    messageManager.RequestEndAction(player.Id);
                placinganimals = false;
            }
        }

        /// <summary>
        /// Returns false after sending one remove request. Returns true when no move helps, or when
        /// the first type that reaches a removal step finds nothing to remove; later types are then
        /// not tried. The removed animals become unplaced, and PlaceAllPossible re-places them into
        /// roomier spots.
        /// </summary>
        protected bool OptimizeAnimals(Game game, Player player, IABVMessageManager messageManager)
        {
            var placedanimaltypes = player.Farm.PlacedAnimals.Keys;
            var unplacedAnimals = PlayerController.GetUnplacedAnimals(player);
            foreach (var animaltype in placedanimaltypes)
            {
                var capacityamount = 0;
                var leastanimalsinstall = int.MaxValue;
                int leastfieldid = -1;
                int bestfieldid = -1;
                var free = false;

                var capacity = new Dictionary<int, int>();
                var capacityemptypasture = new Dictionary<int, int>();

                // Fields outside pastures are compared one by one. The least field is the one with
                // the fewest animals of the type among fields with at most 1 spot free. The best
                // field is the one with the most free room for the type.
                foreach (var farmfield in player.Farm.FarmFields.Values)
                {
                    if (!farmfield.AnimalCapacities.ContainsKey(animaltype))
                        continue;
                    if (farmfield.PastureId == -1)
                    {
                        if (farmfield.CurrentAnimalsPresent.ContainsKey(animaltype))
                        {
                            if (farmfield.CurrentAnimalsPresent[animaltype] < leastanimalsinstall && farmfield.AnimalCapacities[animaltype] - farmfield.CurrentAnimalsPresent[animaltype] <= 1)
                            {
                                leastanimalsinstall = farmfield.CurrentAnimalsPresent[animaltype];
                                leastfieldid = farmfield.Id;
                            }
                            if (farmfield.AnimalCapacities[animaltype] - farmfield.CurrentAnimalsPresent[animaltype] > capacityamount)
                            {
                                capacityamount = farmfield.AnimalCapacities[animaltype] - farmfield.CurrentAnimalsPresent[animaltype];
                                bestfieldid = farmfield.Id;
                            }
                            //falls ein 1 tier feld mit 2 tieren darinnen ein 3er feld ist entferne das tier
                            if (!optimizeloopfailsafe && farmfield.AnimalCapacities[animaltype] >= 3 &&
                                farmfield.CurrentAnimalsPresent[animaltype] == 1 &&
                                player.Farm.PlacedAnimals[unplacedAnimals.Keys.First()] > 0)
                            {
                                leastfieldid = farmfield.Id;
                                free = true;
                                break;
                            }
                        }
                        else
                        {
                            if (farmfield.AnimalCapacities[animaltype] > capacityamount)
                            {
                                capacityamount = farmfield.AnimalCapacities[animaltype];
                                bestfieldid = farmfield.Id;
                            }
                        }
                    }
                    else
                    {
                        //freunde mit leeren pasture und default nicht
                        if (!capacity.ContainsKey(farmfield.PastureId))
                        {
                            capacity[farmfield.PastureId] = 0;
                            capacityemptypasture[farmfield.PastureId] = 0;
                        }
                        if (farmfield.CurrentAnimalsPresent.ContainsKey(animaltype))
                        {
                            capacity[farmfield.PastureId] += farmfield.CurrentAnimalsPresent[animaltype];
                            capacityemptypasture[farmfield.PastureId] +=
                                farmfield.AnimalCapacities[animaltype] - farmfield.CurrentAnimalsPresent[animaltype];
                        }
                        else
                        {
                            capacityemptypasture[farmfield.PastureId] += farmfield.AnimalCapacities[animaltype];
                        }
                    }
                }

                //falls default leer wird nur das gemacht egal was ist bei den pastueres
                if (free)
                {
                    justremoved.Add(animaltype);
                    if (game.Players[player.Id].Farm.PlacedAnimals.ContainsKey(animaltype) &&
                        game.Players[player.Id].Farm.PlacedAnimals[animaltype] > 1 && game.Players[player.Id].Farm.FarmFields[leastfieldid].CurrentAnimalsPresent.ContainsKey(animaltype) &&
                        game.Players[player.Id].Farm.FarmFields[leastfieldid].CurrentAnimalsPresent[animaltype] > 0)
                    {
                        messageManager.RequestRemoveAnimal(player.Id, animaltype, leastfieldid, 1);
                        return false;
                    }
                    return true;
                }

                //only works im our favour if all farmfields in a pasture have same capacity
                bool onlyempty = false;


                var pasturekeys = capacity.Keys;
                foreach (var pasturekey in pasturekeys)
                {
                    // A pasture with at most 1 free spot and fewer animals can replace the least
                    // field. Its id is then a pasture id, which onlyempty records.
                    if (capacity[pasturekey] < leastanimalsinstall && capacityemptypasture[pasturekey] <= 1)
                    {
                        leastanimalsinstall = capacity[pasturekey];
                        leastfieldid = pasturekey;
                        onlyempty = true;
                    }
                    if (capacityemptypasture[pasturekey] > capacityamount)
                    {
                        capacityamount = capacityemptypasture[pasturekey];
                        bestfieldid = pasturekey;
                    }
                }

                //so jetzt haben wir besten platz und schlechtesten platz

                if (bestfieldid == leastfieldid)
                    continue;

                if (capacityamount <= leastanimalsinstall)
                    continue;

                //wenn wir ins default feld scheißen

                if (!onlyempty)
                {
                    // Example: 2 cows in a full 2-cow field with an empty 4-cow field available
                    // gives 4 > 2, so both cows are removed for re-placement. The type keeps at
                    // least one placed animal, because removal needs more than one placed.
                    if (game.Players[player.Id].Farm.PlacedAnimals.ContainsKey(animaltype) &&
                        game.Players[player.Id].Farm.PlacedAnimals[animaltype] > 1 && game.Players[player.Id].Farm.FarmFields[leastfieldid].CurrentAnimalsPresent.ContainsKey(animaltype))
                    {
                        messageManager.RequestRemoveAnimal(player.Id, animaltype, leastfieldid,
                            game.Players[player.Id].Farm.FarmFields[leastfieldid].CurrentAnimalsPresent[animaltype]);
                        return false;
                    }

                    return true;
                }

                //scheiße in den leeren pasture

                foreach (var farmfieldid in player.Farm.Pastures[leastfieldid].FarmFields)
                {
                    if (game.Players[player.Id].Farm.PlacedAnimals.ContainsKey(animaltype) &&
                        game.Players[player.Id].Farm.PlacedAnimals[animaltype] > 1 && game.Players[player.Id].Farm.FarmFields[farmfieldid].CurrentAnimalsPresent.ContainsKey(animaltype) &&
                        game.Players[player.Id].Farm.FarmFields[farmfieldid].CurrentAnimalsPresent[animaltype] > 0)
                    {
                        messageManager.RequestRemoveAnimal(player.Id, animaltype, farmfieldid,
                            game.Players[player.Id].Farm.FarmFields[farmfieldid].CurrentAnimalsPresent[animaltype]);
                        return false;
                    }
                }

                return true;
            }
            // Reached only when every type was skipped, meaning nothing more to move, so the
            // removal history can be forgotten.
            justremoved.Clear();
            return true;
        }

        /// <summary>
        /// Uses the Building goal whose type matches the building being placed, or else the current
        /// goal if it is a Building goal. The goal is removed whether or not its target field
        /// works.
        /// </summary>
        public virtual void DoPlaceBuilding(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            var placeBuildingGoal = (PlaceBuildingAction)game.PlayerRoundDescriptions[player.Id].ActionToComplete;
            var goal =
                (AIBuildingGoal)
                    goals.FirstOrDefault(
                        g =>
                            g.GoalType == ABVAIGoalType.Building &&
                            ((AIBuildingGoal)g).BuildingType == placeBuildingGoal.BuildingType);

            if (goal != null || (goals.Count > 0 && goals[0].GoalType == ABVAIGoalType.Building))
            {
                if (goal == null)
                    goal = (AIBuildingGoal)goals[0];
                var fieldtocheck = GetStartingFarmField(player);
                //x fetsellen
                var xcop = goal.XPosition;
                var correct = true;
                while (xcop != 0)
                {
                    // A null step means the coordinate runs off the farm. A null after the last
                    // step is caught by the check before placing.
                    if (fieldtocheck == null)
                    {
                        correct = false;
                        break;
                    }
                    if (xcop < 0)
                    {
                        fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Left]].
                                                GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                        xcop++;
                    }
                    else
                    {
                        fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Right]].
                                                GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                        xcop--;
                    }
                }

                //y fetsellen
                var ycop = goal.YPosition;
                while (ycop != 0 && correct)
                {
                    if (fieldtocheck == null)
                    {
                        correct = false;
                        break;
                    }
                    if (ycop > 0)
                    {
                        fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Top]].
                                                GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                        ycop--;
                    }
                }
                // The building is placed at the template position only if that field has no
                // building yet.
                if (correct && fieldtocheck != null && fieldtocheck.Building == BuildingType.None)
                {
                    goals.Remove(goal);
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int>() { fieldtocheck.Id });
                    return;
                }
                goals.Remove(goal);
            }

            //falls unser zug net klappt dummy acker schritt 1
            foreach (var farmfield in player.Farm.FarmFields)
            {
                if (farmfield.Value.Building == BuildingType.None && farmfield.Value.PastureId == -1)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int>() { farmfield.Key });
                    return;
                }
            }

            //schritt 2
            foreach (var farmfield in player.Farm.FarmFields)
            {
                if (farmfield.Value.Building == BuildingType.None)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int>() { farmfield.Key });
                    return;
                }
            }

            throw new Exception("No field to place building");
        }

        /// <summary>
        /// All border ids of the current Borders goal are sent in one request, each taken from the
        /// target field's border in the given direction, and the goal is removed. Without such a
        /// goal the action is simply completed.
        /// </summary>
        public virtual void DoPlaceBorders(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            if (goals.Count > 0 && goals[0].GoalType == ABVAIGoalType.Borders)
            {
                var goal = (AIBorderGoal)goals[0];
                var borderstolayonids = new List<int>();
                foreach (var borderposition in goal.BorderPositions)
                {
                    var fieldtocheck = GetStartingFarmField(player);
                    //x fetsellen
                    var xcop = borderposition.FieldPosX;
                    while (xcop != 0)
                    {
                        if (xcop < 0)
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Left]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            xcop++;
                        }
                        else
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Right]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            xcop--;
                        }
                    }

                    //y fetsellen
                    var ycop = borderposition.FieldPosY;
                    while (ycop != 0)
                    {
                        if (ycop > 0)
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Top]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            ycop--;
                        }
                    }
                    borderstolayonids.Add(fieldtocheck.FarmFieldBorders[borderposition.BorderDirection]);
                }
                goals.Remove(goal);
                messageManager.RequestCompleteActionPlaceObject(player.Id, borderstolayonids);
                return;
            }
            messageManager.RequestCompleteActionDone(player.Id);
        }

        public virtual void DoEarnFarmField(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            // Takes the first Row goal anywhere in the list, not just the current one. Left is
            // used when no Row goal remains.
            var goal = (AIRowGoal)goals.FirstOrDefault(g => g.GoalType == ABVAIGoalType.Row);
            if (goal != null)
            {
                goals.Remove(goal);
                messageManager.RequestCompleteActionDirection(player.Id, goal.Direction);
            }
            else
            {
                messageManager.RequestCompleteActionDirection(player.Id, BorderDirection.Left);
            }
        }

        /// <summary>
        /// With a trough goal, positions are placed from the template. Otherwise the need flags set
        /// by DoPlaceWorker's last-worker branch choose fields for horses, cows, pigs and sheep in
        /// that order.
        /// </summary>
        public void DoPlaceFutterTrog(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            var farmfieldids = new List<int>();
            var throughgoal = (AIThroughGoal)goals.FirstOrDefault(g => g.GoalType == ABVAIGoalType.Throughs);
            if (throughgoal != null)
            {
                var positions = 0;
                // One trough is always allowed; a repeatable action adds one per 3 wood owned.
                // Example: repeatable with 7 wood gives 1 + 2 = 3.
                var maxpositions = 1;
                if (game.PlayerRoundDescriptions[player.Id].ActionToComplete.Repeatable)
                    maxpositions += (player.Farm.RessourcePool.Ressources[RessourceType.Wood] / 3);
                foreach (var position in throughgoal.Positions)
                {
                    var fieldtocheck = GetStartingFarmField(player);
                    var xcop = position.FieldPosX;
                    var correct = true;
                    while (xcop != 0)
                    {
                        if (fieldtocheck == null)
                        {
                            // Off-farm positions still count toward positions, so the goal can be
                            // removed even though those troughs are never placed.
                            positions++;
                            correct = false;
                            break;
                        }
                        if (xcop < 0)
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Left]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            xcop++;
                        }
                        else
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Right]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            xcop--;
                        }
                    }

                    //y fetsellen
                    var ycop = position.FieldPosY;
                    while (ycop != 0 && correct)
                    {
                        if (fieldtocheck == null)
                        {
                            positions++;
                            correct = false;
                            break;
                        }
                        if (ycop > 0)
                        {
                            fieldtocheck = player.Farm.FarmFieldBorders[fieldtocheck.FarmFieldBorders[BorderDirection.Top]].
                                                    GetOtherFarmField(fieldtocheck, player.Farm.FarmFields);
                            ycop--;
                        }
                    }

                    if (correct && fieldtocheck != null && !fieldtocheck.FutterTrog)
                    {
                        farmfieldids.Add(fieldtocheck.Id);
                        positions++;
                        if (positions == maxpositions)
                        {
                            break;
                        }
                    }
                }

                // Positions already holding a trough are not counted. If any such remain,
                // positions falls short of Amount and the goal stays.
                if (positions == throughgoal.Amount)
                    goals.Remove(throughgoal);

                messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
            }
            else
            {
                //wenn wir tiere haben bauen wir nen trog an wo wirs auch effektiv nutzen können
                farmfieldids.Clear();
                if (needhorseplace)
                {
                    int bestvalue = 0;
                    int bestid = -1;
                    foreach (var potentialfarmfield in player.Farm.FarmFields.Values)
                    {
                        //sowas völlies unnötiges braucht und hat keinen trog
                        int value = 0;
                        // Candidates are fields with no animal capacity at all (worth 1) or fields
                        // accepting horses (worth their horse capacity). Either value is
                        // multiplied by the number of fields in its pasture, and fields that
                        // already have a trough are skipped.
                        if ((potentialfarmfield.AnimalCapacities.Count > 0 &&
                            !potentialfarmfield.AnimalCapacities.ContainsKey(AnimalType.Horse)) ||
                             potentialfarmfield.FutterTrog)
                            continue;
                        if (potentialfarmfield.AnimalCapacities.Count == 0)
                            value = 1;
                        else
                            value = potentialfarmfield.AnimalCapacities[AnimalType.Horse];
                        //falls pasture mehr felder hat ist das value mehr wert
                        if (potentialfarmfield.PastureId != -1)
                        {
                            value *= player.Farm.Pastures[potentialfarmfield.PastureId].FarmFields.Count;
                        }
                        if (value > bestvalue)
                        {
                            bestvalue = value;
                            bestid = potentialfarmfield.Id;
                        }
                    }
                    if (bestid != -1)
                        farmfieldids.Add(bestid);
                }

                // A non-repeatable action takes just one trough, so the first pick is sent.
                if (farmfieldids.Count > 0 && !game.PlayerRoundDescriptions[player.Id].ActionToComplete.Repeatable)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                // Stops once wood cannot pay 3 per trough chosen so far. Example: one field chosen
                // with 2 wood sends that single field.
                if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] < farmfieldids.Count * 3)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                if (needcowplace)
                {
                    int bestvalue = 0;
                    int bestid = -1;
                    foreach (var potentialfarmfield in player.Farm.FarmFields.Values)
                    {
                        //sowas völlies unnötiges braucht und hat keinen trog
                        int value = 0;
                        if ((potentialfarmfield.AnimalCapacities.Count > 0 &&
                            !potentialfarmfield.AnimalCapacities.ContainsKey(AnimalType.Cow)) ||
                             potentialfarmfield.FutterTrog)
                            continue;
                        if (potentialfarmfield.AnimalCapacities.Count == 0)
                            value = 1;
                        else
                            value = potentialfarmfield.AnimalCapacities[AnimalType.Cow];
                        //falls pasture mehr felder hat ist das value mehr wert
                        if (potentialfarmfield.PastureId != -1)
                        {
                            value *= player.Farm.Pastures[potentialfarmfield.PastureId].FarmFields.Count;
                        }
                        if (value > bestvalue)
                        {
                            bestvalue = value;
                            bestid = potentialfarmfield.Id;
                        }
                    }
                    if (bestid != -1)
                        farmfieldids.Add(bestid);
                }

                if (farmfieldids.Count > 0 && !game.PlayerRoundDescriptions[player.Id].ActionToComplete.Repeatable)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] < farmfieldids.Count * 3)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                if (needpigplace)
                {
                    int bestvalue = 0;
                    int bestid = -1;
                    foreach (var potentialfarmfield in player.Farm.FarmFields.Values)
                    {
                        //sowas völlies unnötiges braucht und hat keinen trog
                        int value = 0;
                        if ((potentialfarmfield.AnimalCapacities.Count > 0 &&
                            !potentialfarmfield.AnimalCapacities.ContainsKey(AnimalType.Pig)) ||
                             potentialfarmfield.FutterTrog)
                            continue;
                        if (potentialfarmfield.AnimalCapacities.Count == 0)
                            value = 1;
                        else
                            value = potentialfarmfield.AnimalCapacities[AnimalType.Pig];
                        //falls pasture mehr felder hat ist das value mehr wert
                        if (potentialfarmfield.PastureId != -1)
                        {
                            value *= player.Farm.Pastures[potentialfarmfield.PastureId].FarmFields.Count;
                        }
                        if (value > bestvalue)
                        {
                            bestvalue = value;
                            bestid = potentialfarmfield.Id;
                        }
                    }
                    if (bestid != -1)
                        farmfieldids.Add(bestid);
                }

                if (farmfieldids.Count > 0 && !game.PlayerRoundDescriptions[player.Id].ActionToComplete.Repeatable)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] < farmfieldids.Count * 3)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                if (needsheepplace)
                {
                    int bestvalue = 0;
                    int bestid = -1;
                    foreach (var potentialfarmfield in player.Farm.FarmFields.Values)
                    {
                        //sowas völlies unnötiges braucht und hat keinen trog
                        int value = 0;
                        if ((potentialfarmfield.AnimalCapacities.Count > 0 &&
                            !potentialfarmfield.AnimalCapacities.ContainsKey(AnimalType.Sheep)) ||
                             potentialfarmfield.FutterTrog)
                            continue;
                        if (potentialfarmfield.AnimalCapacities.Count == 0)
                            value = 1;
                        else
                            value = potentialfarmfield.AnimalCapacities[AnimalType.Sheep];
                        //falls pasture mehr felder hat ist das value mehr wert
                        if (potentialfarmfield.PastureId != -1)
                        {
                            value *= player.Farm.Pastures[potentialfarmfield.PastureId].FarmFields.Count;
                        }
                        if (value > bestvalue)
                        {
                            bestvalue = value;
                            bestid = potentialfarmfield.Id;
                        }
                    }
                    if (bestid != -1)
                        farmfieldids.Add(bestid);
                }

                if (farmfieldids.Count > 0)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, farmfieldids);
                    return;
                }

                // With no need flag producing a field, the space counts are refreshed and the
                // field with the most trough-less free room, or a fallback empty field, is used.
                // With neither, the action is completed without placing.
                CalculateAnimalOpenSpaces(player);
                if (bestFutterTrogId != -1)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { bestFutterTrogId });
                    return;
                }

                messageManager.RequestCompleteActionDone(player.Id);
            }
        }

        public void DoUpgradeStall(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;
            // Upgrades the first Stall found in dictionary order. If the first Building goal is a
            // Stallung or Liegestallung goal, it counts as done and is removed.
            foreach (var farmfield in player.Farm.FarmFields)
            {
                if (farmfield.Value.Building == BuildingType.Stall)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { farmfield.Key });
                    //check ob wir ne stallung/liegestallung wollen
                    var goal = (AIBuildingGoal)goals.FirstOrDefault(g => g.GoalType == ABVAIGoalType.Building);
                    if (goal != null && (goal.BuildingType == BuildingType.Stallung ||
                            goal.BuildingType == BuildingType.Liegestallung))
                        goals.Remove(goal);
                    break;
                }
            }
        }

        public void DoPayRessource(Game game, Player player, int amount, IABVMessageManager messageManager)
        {
            //die ressorce die nicht 0 ist, ist die weniger wichtige
            if (player.Farm.RessourcePool.Ressources[RessourceType.Wood] >= player.Farm.RessourcePool.Ressources[RessourceType.Stone])
                messageManager.RequestCompleteActionChooseRessource(player.Id, RessourceType.Wood);
            else
                messageManager.RequestCompleteActionChooseRessource(player.Id, RessourceType.Stone);
        }

        public virtual void DoChooseSpecialBuilding(Game game, Player player, IABVMessageManager messageManager)
        {
            List<IABVAIGoal> goals;
            if (player.Id == game.PlayerOneID)
                goals = game.Player1AIGoals;
            else
                goals = game.Player2AIGoals;

            // A positive needfreespace means DoPlaceWorker sent the worker here for animal room,
            // so Liegestallung is taken without checking goals.
            if (needfreespace > 0)
            {
                messageManager.RequestCompleteActionChooseBuilding(player.Id, BuildingType.Liegestallung);
            }
            else
            {
                //falls wir einen special bau zug haben benutzen wir es in der richtigen reihenfolge
                var goal = (AIBuildingGoal)goals.FirstOrDefault(g => g.GoalType == ABVAIGoalType.Building && ((AIBuildingGoal)g).BuildingType != BuildingType.Stall && ((AIBuildingGoal)g).BuildingType != BuildingType.Stallung);
                //holz/stein ist egal
                BuildingType nextbuilding = BuildingType.Lagerstaette;
                if (goal != null)
                    nextbuilding = goal.BuildingType;
                //schaue ob es das gibt
                if (game.AvailableBuildings.Contains(nextbuilding))
                {
                    //wenn wir genug ressourcen haben okay sonst nächstes
                    var building = game.AllBuildings[nextbuilding];
                    var allright = true;
                    foreach (var precondition in building.BuildAction.Preconditions)
                    {
                        if (!PreconditionController.EvaluatePrecondition(precondition, game, player, true) ||
                            precondition.PreconditionType == PreconditionType.RowEmptySpace)
                            allright = false;
                    }
                    // The goal is removed only for Lagerstaette or a goal-listed Blockhuette. When
                    // goal is null, Remove does nothing.
                    if (allright)
                    {
                        //lager ist das wichtigste unabhängg davom ob wir es in den goals haben
                        //blockhütte kann man am anfang sowieso nicht hinlegen also nehknen wir das blind falls es im ziel steht
                        if (nextbuilding == BuildingType.Lagerstaette || (nextbuilding == BuildingType.Blockhuette && goal != null))
                            goals.Remove(goal);
                        messageManager.RequestCompleteActionChooseBuilding(player.Id, nextbuilding);
                        return;
                    }
                }
                //sonst irgendeins machen
                //mindestens hofladen sollts rein gehen
                foreach (var buildingType in game.AvailableBuildings)
                {
                    if (buildingType == BuildingType.Hofladen)
                        continue;
                    var building = game.AllBuildings[buildingType];
                    var allright = true;
                    foreach (var precondition in building.BuildAction.Preconditions)
                    {
                        if (!PreconditionController.EvaluatePrecondition(precondition, game, player, true) ||
                            precondition.PreconditionType == PreconditionType.RowEmptySpace)
                            allright = false;
                    }
                    if (allright)
                    {
                        //lager ist das wichtigste unabhängg davom ob wir es in den goals haben
                        if (nextbuilding == BuildingType.Lagerstaette || (nextbuilding == BuildingType.Blockhuette && goal != null))
                            goals.Remove(goal);
                        messageManager.RequestCompleteActionChooseBuilding(player.Id, buildingType);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the type with the smallest non-zero count owned, falling back to the first offered
        /// type when all are zero. Example: sheep 3, pig 1 and cow 0 picks pig.
        /// </summary>
        public virtual void DoPlayerEarnChosenAnimal(Game game, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager)
        {
            //wir nehmen die art die wir am wenigstens brauchen
            var lowest = int.MaxValue;
            var best = AnimalType.None;
            foreach (var type in animalTypes)
            {
                if (player.Farm.RessourcePool.Animals[type] < lowest && player.Farm.RessourcePool.Animals[type] != 0)
                {
                    lowest = player.Farm.RessourcePool.Animals[type];
                    best = type;
                }
            }
            if (best == AnimalType.None)
                best = animalTypes[0];
            messageManager.RequestCompleteActionChooseAnimal(player.Id, best);
        }


        /// <summary>
        /// Upgrades the first Wohnhuette found in dictionary order and sends nothing if there is
        /// none.
        /// </summary>
        public void DoUpgradeWohnhuette(Game game, Player player, IABVMessageManager messageManager)
        {
            foreach (var farmfield in player.Farm.FarmFields)
            {
                if (farmfield.Value.Building == BuildingType.Wohnhuette)
                {
                    messageManager.RequestCompleteActionPlaceObject(player.Id, new List<int> { farmfield.Key });
                    break;
                }
            }
        }

        /// <summary>
        /// Pays with the type owned in the largest number. Ties keep the earlier type in the list,
        /// and if all counts are zero, AnimalType.None is sent.
        /// </summary>
        public void DoPlayerPayChosenAnimal(Game data, Player player, List<AnimalType> animalTypes, IABVMessageManager messageManager)
        {
            var animaltopay = AnimalType.None;
            var lower = 0;
            foreach (var animalType in animalTypes)
            {
                if (player.Farm.RessourcePool.Animals[animalType] > lower)
                {
                    lower = player.Farm.RessourcePool.Animals[animalType];
                    animaltopay = animalType;
                }
            }
            messageManager.RequestCompleteActionChooseAnimal(player.Id, animaltopay);
        }
    }
}
