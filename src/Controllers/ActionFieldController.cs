/*
 * Builds the board's action fields as a dictionary keyed by ActionFieldType and runs the per-round
 * fill and return steps on a single field. Each private factory creates a fresh ActionField, sets
 * its type to match its dictionary key, and fills two lists. OnTurnAction holds actions that
 * DoFillPhase runs every round. OnUseAction holds actions attached for when the field is used.
 * Many actions carry their own Preconditions, and chained steps are nested through FollowUpActions
 * rather than listed side by side, so the shape of the object tree sets the order of steps.
 */
using garvoVo.BaseLogic;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;
using System.Collections.Generic;

namespace garvoVo.Logic.ABV.Controllers
{
    /// <summary>
    /// Stateless: every method either builds new objects or works only on the arguments passed in.
    /// </summary>
    public static class ActionFieldController
    {
        /// <summary>
        /// Every call builds 17 new fields with new action objects, so dictionaries from separate
        /// calls share no mutable state. The keys are distinct; a repeated key in a collection
        /// initializer would throw ArgumentException when Add runs.
        /// </summary>
        public static Dictionary<ActionFieldType, ActionField> CreateActionFields()
        {
            // Each value's ActionFieldType equals its key, because every factory sets it to the
            // matching enum member.
            var dic = new Dictionary<ActionFieldType, ActionField>
            {
                {ActionFieldType.StartspielerHolz, CreateStartspielerHolz()},
                {ActionFieldType.Holz3, CreateHolz3()},
                {ActionFieldType.Stein1, CreateStein1()},
                {ActionFieldType.Stein2, CreateStein2()},
                {ActionFieldType.Zaeune, CreateZaeune()},
                {ActionFieldType.Mauern, CreateMauern()},
                {ActionFieldType.Baustoffe, CreateBaustoffe()},
                {ActionFieldType.Erweitern, CreateErweitern()},
                {ActionFieldType.Stallbau, CreateStallbau()},
                {ActionFieldType.Futtertrog, CreateFuttertrog()},
                {ActionFieldType.Dorfteich, CreateDorfteich()},
                {ActionFieldType.SchweizeundSchafzucht, CreateSchweizeundSchafzucht()},
                {ActionFieldType.Stallungen, CreateStallungen()},
                {ActionFieldType.Sondergebaeude1, CreateSondergebaeude1()},
                {ActionFieldType.Sondergebaeude2, CreateSondergebaeude2()},
                {ActionFieldType.RinderundSchweinezucht, CreateRinderundSchweinezucht()},
                {ActionFieldType.PferdeundSchafzucht, CreatePferdeundSchafzucht()}
            };
            return dic;
        }

        /// <summary>
        /// Configured with one turn action and two use actions.
        /// </summary>
        private static ActionField CreateStartspielerHolz()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.StartspielerHolz;
            // Amount 1 per fill phase, against 3 on Holz3.
            field.OnTurnAction.Add(new ActionFieldEarnRessourceAction() { Amount = 1, RessourceType = RessourceType.Wood });
            // GainStartplayerAction sits before TransferRessourcePoolAction in the list, so the
            // start-player change comes first when the list is walked in order.
            field.OnUseAction.Add(new GainStartplayerAction());
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// Same shape as the start-player field but without the start-player action and with a turn
        /// Amount of 3.
        /// </summary>
        private static ActionField CreateHolz3()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Holz3;
            field.OnTurnAction.Add(new ActionFieldEarnRessourceAction() { Amount = 3, RessourceType = RessourceType.Wood });
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// Stone counterpart of Holz3 with Amount 1; CreateStein2 below differs only in Amount 2.
        /// </summary>
        private static ActionField CreateStein1()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Stein1;
            field.OnTurnAction.Add(new ActionFieldEarnRessourceAction() { Amount = 1, RessourceType = RessourceType.Stone });
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        private static ActionField CreateStein2()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Stein2;
            field.OnTurnAction.Add(new ActionFieldEarnRessourceAction() { Amount = 2, RessourceType = RessourceType.Stone });
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// No turn action, so DoFillPhase does nothing for this field apart from recording its type
        /// in the game.
        /// </summary>
        private static ActionField CreateZaeune()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Zaeune;
            // FreeAmount 0 with a wood cost of 1 in PayDictionary. The MinRessourcePrecondition
            // for 1 wood mirrors that cost. All three preconditions are Blocking, and Repeatable
            // is true.
            field.OnUseAction.Add(
                new PlaceBorderAction()
                {
                    FreeAmount = 0,
                    PayDictionary = new Dictionary<RessourceType, int>() { { RessourceType.Wood, 1 } },
                    Repeatable = true,
                    Preconditions = new List<IPrecondition>() {
                      new MinBorderPrecondition() { Amount = 1, Blocking = true },
                      new MinRessourcePrecondition() { RessourceType = RessourceType.Wood, Amount = 1, Blocking = true },
                      new FreeBorderSpacePrecondition() { Blocking = true }
                    }
                }
            );
            return field;
        }

        /// <summary>
        /// Stone counterpart of Zaeune, with a different free amount and price.
        /// </summary>
        private static ActionField CreateMauern()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Mauern;
            // FreeAmount 2 and a PayDictionary of 2 stone. The preconditions list holds only the
            // border and free-space checks, with no MinRessourcePrecondition.
            field.OnUseAction.Add(
                new PlaceBorderAction()
                {
                    FreeAmount = 2,
                    Repeatable = true,
                    PayDictionary = new Dictionary<RessourceType, int>() { { RessourceType.Stone, 2 } },
                    Preconditions = new List<IPrecondition>() {
                      new MinBorderPrecondition() { Amount = 1, Blocking = true },
                      new FreeBorderSpacePrecondition() { Blocking = true }
                    }
                }
            );
            return field;
        }

        /// <summary>
        /// The only factory here that sets a RessourcePool at creation. It adds no turn action and
        /// no TransferRessourcePoolAction, so the shown code neither refills nor transfers that
        /// pool.
        /// </summary>
        private static ActionField CreateBaustoffe()
        {
            var field = new ActionField();
            // Starts the pool at 1 each of wood, reed and stone.
            field.RessourcePool = new RessourcePool()
            {
                Ressources = new Dictionary<RessourceType, int>()
                {
                    { RessourceType.Wood, 1},
                    { RessourceType.Reed, 1 },
                    { RessourceType.Stone, 1 }
                }
            };
            field.ActionFieldType = ActionFieldType.Baustoffe;
            // Listed in a different key order from the pool above, but with the same three amounts
            // of 1.
            field.OnUseAction.Add(new PlayerEarnRessourceAction()
            {
                Ressources = new Dictionary<RessourceType, int>()
                {
                    { RessourceType.Wood, 1},
                    { RessourceType.Stone, 1 },
                    { RessourceType.Reed, 1 }
                }
            }
            );
            // Names another field (Holz3) through FieldType instead of acting on this one. Its
            // only precondition is ownership of Baustoffdepot, and that precondition sets no
            // Blocking flag, unlike most preconditions in this file.
            field.OnUseAction.Add(
                new TakeRessourceFromFieldAction()
                {
                    Ressources = new Dictionary<RessourceType, int>()
                    {
                        { RessourceType.Wood, 1}
                    },
                    FieldType = ActionFieldType.Holz3,
                    Preconditions = new List<IPrecondition>()
                    {
                        new OwnBuildingPrecondition()
                        {
                            BuildingType = BuildingType.Baustoffdepot
                        }
                    }
                }
            );
            return field;
        }

        /// <summary>
        /// Builds the deepest chain in the file: farm fields, then an optional step, then paying an
        /// animal, then earning a cow, each nested in the previous step's FollowUpActions.
        /// </summary>
        private static ActionField CreateErweitern()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Erweitern;
            // The only use of ActionFieldEarnBorderAction, adding Amount 1 each fill phase.
            field.OnTurnAction.Add(new ActionFieldEarnBorderAction() { Amount = 1 });
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            // TransferRessourcePoolAction is added first, so it comes before the farm-field action
            // in OnUseAction.
            field.OnUseAction.Add(new PlayerEarnFarmFieldsAction()
            {
                FollowUpActions = new List<IAction>()
                {
                    new OptionalAction()
                    {
                        // Two preconditions guard the optional step: owning Rinderhof, and holding
                        // at least 1 animal across sheep, horse and pig combined. Neither sets
                        // Blocking. LocaCode "Optional_Rinderhof" goes with this OptionalAction.
                        Preconditions = new List<IPrecondition>
                        {
                            new OwnBuildingPrecondition()
                            {
                                BuildingType = BuildingType.Rinderhof
                            },
                            new MinAnimalOfMultipleTypesPrecondition()
                            {
                                Amount = 1,
                                AnimalTypes = new List<AnimalType>()
                                {
                                    AnimalType.Sheep,
                                    AnimalType.Horse,
                                    AnimalType.Pig
                                }
                            }
                        },
                        LocaCode = "Optional_Rinderhof",
                        FollowUpActions = new List<IAction>()
                        {
                            new PayChosenAnimalAction()
                            {
                                // These are the same three animal types as the precondition above,
                                // so any animal that satisfied the check is one that can be paid
                                // here. If one list changes, the other must change with it.
                                AnimalTypes = new List<AnimalType>()
                                {
                                    AnimalType.Sheep,AnimalType.Horse,AnimalType.Pig
                                },
                                Amount = 1,
                                FollowUpActions = new List<IAction>()
                                {
                                    new PlayerEarnAnimalAction()
                                    {
                                        // This is the last link of the chain: pay 1 sheep, horse
                                        // or pig, then gain 1 cow.
                                        EarnedAnimals = new Dictionary<AnimalType, int>()
                                        {
                                            {AnimalType.Cow,1}
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });
            return field;
        }

        /// <summary>
        /// PlaceBuildingAction is a follow-up of PayRessourceAction, not a sibling, so the Stall is
        /// placed through the payment action's chain.
        /// </summary>
        private static ActionField CreateStallbau()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Stallbau;
            // The two MinRessourcePrecondition entries match the PayDictionary (3 stone, 1 reed).
            // Changing the price means changing both. EmptySpacePrecondition and
            // StallStallungLeftPrecondition are Blocking as well.
            field.OnUseAction.Add(
                new PayRessourceAction()
                {
                    PayDictionary = new Dictionary<RessourceType, int>()
                    {
                      { RessourceType.Stone, 3 },
                      { RessourceType.Reed, 1 }
                    },
                    Preconditions = new List<IPrecondition>()
                    {
                        new MinRessourcePrecondition()
                        {
                          RessourceType = RessourceType.Stone,
                          Amount = 3,
                          Blocking = true
                        },
                        new MinRessourcePrecondition()
                        {
                          RessourceType = RessourceType.Reed,
                          Amount = 1,
                          Blocking = true
                        },
                        new EmptySpacePrecondition()
                        {
                            Blocking = true
                        },
                        new StallStallungLeftPrecondition()
                        {
                            Blocking = true
                        }
                    },
                    FollowUpActions = new List<IAction>()
                    {
                        new PlaceBuildingAction()
                        {
                             // BuildingType.Stall here; Stallungen upgrades to
                             // BuildingType.Stallung.
                             BuildingType = BuildingType.Stall
                        }
                    }
                }
            );
            return field;
        }

        /// <summary>
        /// No turn action, so this field only has use behaviour.
        /// </summary>
        private static ActionField CreateFuttertrog()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Futtertrog;
            // Costs 3 wood with FreeAmount 1 and Repeatable true. Both FutterTrog preconditions
            // are Blocking. No resource precondition checks the 3 wood.
            field.OnUseAction.Add(
                new PlaceFutterTrogAction()
                {
                    PayDictionary = new Dictionary<RessourceType, int>()
                    {
                        { RessourceType.Wood, 3 }
                    },
                    FreeAmount = 1,
                    Repeatable = true,
                    Preconditions = new List<IPrecondition>()
                    {
                        new FreeFutterTrogPrecondition()
                        {
                            Blocking = true
                        },
                        new FreeFutterTrogFieldPrecondition()
                        {
                            Blocking = true
                        }
                    }
                }
            );
            return field;
        }

        /// <summary>
        /// The two turn actions alternate by design. The first needs at least 1 reed on the field
        /// (Min, Amount 1) and the second needs at most 0 (Max, Amount 0), so in any one fill phase
        /// only one of them can pass its check.
        /// </summary>
        private static ActionField CreateDorfteich()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Dorfteich;
            // Listed first, so it is checked before reed is added. Trace: with 0 reed on the
            // field, the sheep check fails and the reed action adds 1. With 1 reed on the next
            // fill, the sheep is added and the reed action is skipped. Swapping the order would
            // let a reed added in the same pass satisfy the sheep check at once.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Sheep,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MinRessourceOnFieldPrecondition()
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        }
                    }
                }
            );
            // Amount 0 on the Max precondition keeps the reed on the field from going above 1
            // through this action.
            field.OnTurnAction.Add(
                new ActionFieldEarnRessourceAction()
                {
                    Amount = 1,
                    RessourceType = RessourceType.Reed,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MaxRessourceOnFieldPrecondition()
                        {
                            Amount = 0,
                            RessourceType = RessourceType.Reed
                        }
                    }
                }
            );
            // Both the sheep and the reed collected on the field go to the same
            // TransferRessourcePoolAction.
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// Same pattern as Dorfteich, but using animals on the field: pig is the gate, sheep is the
        /// extra.
        /// </summary>
        private static ActionField CreateSchweizeundSchafzucht()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.SchweizeundSchafzucht;
            // Needs at least 1 pig on the field (MinAnimalOnFieldPrecondition) and is checked
            // before the pig action. Trace: on an empty field, only the pig is added. On the next
            // fill the pig is present, so a sheep is added and the pig action is skipped.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Sheep,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MinAnimalOnFieldPrecondition()
                        {
                            Amount = 1,
                            AnimalType = AnimalType.Pig
                        }
                    }
                }
            );
            // Max Amount 0 on pig means a pig is added only while none is on the field.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Pig,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MaxAnimalOnFieldPrecondition()
                        {
                            Amount = 0,
                            AnimalType = AnimalType.Pig
                        }
                    }
                }
            );
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// Upgrades an existing stall rather than placing a new building.
        /// </summary>
        private static ActionField CreateStallungen()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Stallungen;
            // Priced in RessourceType.WoodOrStone, a single key for 5 units of the combined type,
            // rather than separate wood and stone entries.
            field.OnUseAction.Add(new UpgradeStallAction()
            {
                PayDictionary = new Dictionary<RessourceType, int>()
                {
                    {RessourceType.WoodOrStone,5},
                },
                BuildingType = BuildingType.Stallung,
                Preconditions = new List<IPrecondition>()
                {
                    new MinRessourcePrecondition()
                    {
                        // Amount 5 matches the PayDictionary entry. BuiltStallPrecondition, which
                        // is also Blocking, sits beside it.
                        RessourceType = RessourceType.WoodOrStone,Amount = 5,Blocking = true
                    },
                    new BuiltStallPrecondition()
                    {
                        Blocking = true
                    }
                },
                Repeatable = true
            });
            return field;
        }

        /// <summary>
        /// Sondergebaeude1 and Sondergebaeude2 are configured the same way. Keeping both keys in
        /// the dictionary gives two independent fields with separate action objects.
        /// </summary>
        private static ActionField CreateSondergebaeude1()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Sondergebaeude1;
            field.OnUseAction.Add(new ChooseSpecialBuildingAction() {
                Preconditions = new List<IPrecondition>()
                {
                    new CanAffordSpecialBuildingPrecondition()
                    {
                        Blocking = true
                    },
                    new EmptySpacePrecondition()
                    {
                        Blocking = true
                    }
                }
            });
            return field;
        }

        /// <summary>
        /// Same configuration as Sondergebaeude1, built as a separate instance.
        /// </summary>
        private static ActionField CreateSondergebaeude2()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.Sondergebaeude2;
            field.OnUseAction.Add(new ChooseSpecialBuildingAction()
            {
                Preconditions = new List<IPrecondition>()
                {
                    new CanAffordSpecialBuildingPrecondition()
                    {
                        Blocking = true
                    },
                    new EmptySpacePrecondition()
                    {
                        Blocking = true
                    }
                }
            });
            return field;
        }

        /// <summary>
        /// Same gate-then-extra pattern as the pig-and-sheep field, with cow as the gate and pig as
        /// the extra.
        /// </summary>
        private static ActionField CreateRinderundSchweinezucht()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.RinderundSchweinezucht;
            // Checked first: a pig is added only if at least 1 cow is already on the field, so a
            // cow added later in this same pass does not count.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Pig,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MinAnimalOnFieldPrecondition()
                        {
                            Amount = 1,
                            AnimalType = AnimalType.Cow
                        }
                    }
                }
            );
            // Adds a cow only when the field has none, keeping at most one cow from this action.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Cow,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MaxAnimalOnFieldPrecondition()
                        {
                            Amount = 0,
                            AnimalType = AnimalType.Cow
                        }
                    }
                }
            );
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }

        /// <summary>
        /// Same pattern again, with horse as the gate and sheep as the extra.
        /// </summary>
        private static ActionField CreatePferdeundSchafzucht()
        {
            var field = new ActionField();
            field.ActionFieldType = ActionFieldType.PferdeundSchafzucht;
            // Needs at least 1 horse on the field before a sheep is added; it runs before the
            // horse action.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Sheep,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MinAnimalOnFieldPrecondition()
                        {
                            Amount = 1,
                            AnimalType = AnimalType.Horse
                        }
                    }
                }
            );
            // Max Amount 0 means a horse is added only while none is on the field.
            field.OnTurnAction.Add(
                new ActionFieldEarnAnimalAction()
                {
                    Amount = 1,
                    AnimalType = AnimalType.Horse,
                    Preconditions = new List<IPrecondition>()
                    {
                        new MaxAnimalOnFieldPrecondition()
                        {
                            Amount = 0,
                            AnimalType = AnimalType.Horse
                        }
                    }
                }
            );
            field.OnUseAction.Add(new TransferRessourcePoolAction());
            return field;
        }
        /// <summary>
        /// Runs every OnTurnAction of the field, in list order. The order matters for the paired
        /// gate actions above, where an earlier action's check runs before a later action changes
        /// the field.
        /// </summary>
        public static void DoFillPhase(ActionField actionField, Game game, IABVMessageManager messageManager)
        {
            // Set before the loop so the value is in place while each action runs. The configured
            // actions carry no reference to the field themselves. The value is not cleared
            // afterwards, so it still names the last field filled.
            game.FillPhaseActionField = actionField.ActionFieldType;
            // A field with an empty OnTurnAction list, such as Zaeune or Stallbau, goes through no
            // iterations.
            foreach(var action in actionField.OnTurnAction)
            {
                // Each action goes through ActionController.CheckAndExecuteAction with null as the
                // third argument. Whether a failed precondition stops the action is decided there,
                // not in this loop.
                ActionController.CheckAndExecuteAction(action, game, null, messageManager);
            }
        }

        /// <summary>
        /// Only frees the field for the next round. RessourcePool and the action lists are left
        /// untouched, so resources gathered during fill phases stay on the field.
        /// </summary>
        public static void DoReturnPhase(ActionField actionField)
        {
            // Guid.Empty is the value used here to mark the field as not occupied.
            actionField.OccupiedBy = System.Guid.Empty;
        }

    }
}
