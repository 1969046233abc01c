/*
 * Builds the definitions of nineteen buildings, each in its own private factory method that
 * returns a newly constructed Building filled in by object initializers: type, score value, and
 * optional animal capacities and score actions. Every BuildAction is a PayRessourceAction holding
 * a PayDictionary of costs, a Preconditions list and nested FollowUpActions. For all but one
 * building the first follow-up is a PlaceBuildingAction with the same BuildingType, which may
 * carry further follow-ups. The methods share no state and allocate a fresh object graph on every
 * call, so changing one returned Building leaves any other untouched. Because they are private,
 * only other parts of the partial BuildingController class can call them.
 */
using System.Collections.Generic;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Controllers
{
    public static partial class BuildingController
    {
        /// <summary>
        /// Describes a building that costs 2 wood and 2 stone, holds one animal of AnimalType.Any,
        /// and hands back 1 wood, 1 stone and 1 reed through a follow-up nested under its
        /// placement.
        /// </summary>
        private static Building CreateBaustoffhalle()
        {
            // The nested initializers without new, such as AnimalCapacities = { ... }, add entries
            // to the collections the Building and action constructors already created, so those
            // properties must be non-null after construction. The [key] = value form goes through
            // the dictionary indexer, so a repeated key overwrites the earlier value instead of
            // throwing.
            return new Building
            {
                BuildingType = BuildingType.Baustoffhalle,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Stone] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Each MinRessourcePrecondition here repeats one PayDictionary entry,
                            // 2 wood and 2 stone. The two are separate objects, so a cost change
                            // must be made in both places to keep them equal, as every method in
                            // this class does.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The placement step names the same BuildingType as the outer
                            // Building. The resource gain is nested one level deeper, under this
                            // placement rather than beside it.
                            BuildingType = BuildingType.Baustoffhalle,
                            FollowUpActions =
                            {
                                new PlayerEarnRessourceAction
                                {
                                    // Net effect with the cost above: pay 2 wood and 2 stone, get
                                    // back 1 wood, 1 stone and 1 reed. That is a net change of −1
                                    // wood, −1 stone and +1 reed.
                                    Ressources =
                                    {
                                        [RessourceType.Wood] = 1,
                                        [RessourceType.Stone] = 1,
                                        [RessourceType.Reed] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a building worth 4 points with room for two animals of AnimalType.Any. It
        /// costs 1 wood and 2 stone and is the only building in this class that also carries an
        /// EmptyCornerPrecondition.
        /// </summary>
        private static Building CreateEckhaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Eckhaus,
                ScoreValue = 4,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 1,
                        [RessourceType.Stone] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the PayDictionary: 1 wood and 2 stone. The corner condition
                            // comes after these two resource checks and before the farm-field
                            // check in the list.
                            Amount = 1,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new EmptyCornerPrecondition(),
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The placement has no follow-ups, so building this yields only the
                            // placed Building with its score and capacities.
                            BuildingType = BuildingType.Eckhaus
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a one-point building with capacity for a single pig. It costs 2 wood, and its
        /// placement is followed by a PlaceFutterTrogAction.
        /// </summary>
        private static Building CreateFutterstation()
        {
            return new Building
            {
                BuildingType = BuildingType.Futterstation,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Pig] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The only cost is 2 wood, so this single resource precondition plus
                            // the farm-field check make up the full list.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The trough action hangs under the placement, so it sits one level
                            // below the building's own PayRessourceAction.
                            BuildingType = BuildingType.Futterstation,
                            FollowUpActions =
                            {
                                new PlaceFutterTrogAction
                                {
                                    // FreeAmount is 1, and PayDictionary is assigned a new empty
                                    // dictionary rather than filled by an initializer, so this
                                    // action lists no cost entries. Its two preconditions check
                                    // for a free trough and a free trough field.
                                    FreeAmount = 1,
                                    PayDictionary = new Dictionary<RessourceType, int>(),
                                    Preconditions =
                                    {
                                        new FreeFutterTrogPrecondition(),
                                        new FreeFutterTrogFieldPrecondition()
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a building with ScoreValue 1 and no animal capacities. Its scoring comes from
        /// a neighbour-based score action, and it costs 2 wood, 1 stone and 1 reed.
        /// </summary>
        private static Building CreateGemeinschaftshaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Gemeinschaftshaus,
                ScoreValue = 1,
                ScoreActions =
                {
                    new BuildingEarnScorePerNeighbourFieldWithBuildingAction
                    {
                        // BaseScore matches ScoreValue (1), and the action names its own
                        // BuildingType. ScorePerNeighbour is 1, and the action's name says it
                        // counts neighbouring fields that hold a building.
                        ScorePerNeighbour = 1,
                        BaseScore = 1,
                        BuildingType = BuildingType.Gemeinschaftshaus
                    }
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Stone] = 1,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Three resource preconditions mirror the three-entry PayDictionary: 2
                            // wood, 1 stone and 1 reed.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Placement with no further follow-ups, so the build gives no
                            // immediate gain beyond the placed building.
                            BuildingType = BuildingType.Gemeinschaftshaus
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes the highest-valued building here, ScoreValue 7, with capacity for two animals
        /// of AnimalType.Any. It costs 4 stone and 1 reed and carries a score action that takes
        /// points away per building in a row.
        /// </summary>
        private static Building CreateGutshof()
        {
            return new Building
            {
                BuildingType = BuildingType.Gutshof,
                ScoreValue = 7,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                ScoreActions =
                {
                    new BuildingLoseScorePerBuildingInRowAction
                    {
                        // RowType.Middle selects the row that is counted, and MalusPerBuilding 1
                        // is the loss per building there. BaseScore 7 repeats ScoreValue, so the
                        // two must be changed together.
                        RowType = RowType.Middle,
                        MalusPerBuilding = 1,
                        BaseScore = 7,
                        BuildingType = BuildingType.Gutshof
                    }
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 4,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Stone is the largest single cost in this class at 4, and this
                            // precondition carries the same 4.
                            Amount = 4,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Placement only; the row-based loss lives in ScoreActions, not in the
                            // build chain.
                            BuildingType = BuildingType.Gutshof
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a building with capacity for one animal of AnimalType.Any. It costs 2 wood and
        /// 1 stone, and its placement is followed by paying one chosen animal to earn resources.
        /// </summary>
        private static Building CreateHandelshof()
        {
            return new Building
            {
                BuildingType = BuildingType.Handelshof,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Stone] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 2 wood and 1 stone.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Stone
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The animal trade sits under the placement and the resource gain sits
                            // under the trade, so the nesting is pay resources → place → pay
                            // animal → earn resources.
                            BuildingType = BuildingType.Handelshof,
                            FollowUpActions =
                            {
                                new PayChosenAnimalAction
                                {
                                    // The action's list and its precondition's list both name
                                    // sheep, pig, cow and horse as separate List instances.
                                    // Editing one without the other would let the check and the
                                    // payable types disagree.
                                    Amount = 1,
                                    AnimalTypes = new List<AnimalType>
                                    {
                                        AnimalType.Sheep,
                                        AnimalType.Pig,
                                        AnimalType.Cow,
                                        AnimalType.Horse
                                    },
                                    Preconditions =
                                    {
                                        new MinAnimalOfMultipleTypesPrecondition
                                        {
                                            // Requires at least 1 animal across the same four
                                            // types that the action allows to be paid.
                                            Amount = 1,
                                            AnimalTypes = new List<AnimalType>
                                            {
                                                AnimalType.Sheep,
                                                AnimalType.Pig,
                                                AnimalType.Cow,
                                                AnimalType.Horse
                                            }
                                        }
                                    },
                                    FollowUpActions =
                                    {
                                        new PlayerEarnRessourceAction
                                        {
                                            // For the one animal paid, the player is set to earn 2
                                            // wood and 2 stone. Together with the build cost, the
                                            // net change is +0 wood and +1 stone, plus one animal
                                            // given up.
                                            Ressources =
                                            {
                                                [RessourceType.Wood] = 2,
                                                [RessourceType.Stone] = 2
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a one-point building with room for three animals of AnimalType.Any. It costs 1
        /// wood and 2 reed.
        /// </summary>
        private static Building CreateHeustock()
        {
            return new Building
            {
                BuildingType = BuildingType.Heustock,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 1,
                        [RessourceType.Reed] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs: 1 wood and 2 reed.
                            Amount = 1,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Plain placement with no follow-ups.
                            BuildingType = BuildingType.Heustock
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with no animal capacities. It costs 3 wood, and its
        /// placement is followed by a repeatable border-placing action.
        /// </summary>
        private static Building CreateHofzimmerei()
        {
            return new Building
            {
                BuildingType = BuildingType.Hofzimmerei,
                ScoreValue = 2,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the single 3-wood cost.
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The border action is nested under the placement, one level below the
                            // wood payment.
                            BuildingType = BuildingType.Hofzimmerei,
                            FollowUpActions =
                            {
                                new PlaceBorderAction
                                {
                                    // FreeAmount 1 together with Repeatable true and a
                                    // PayDictionary of 1 wood configures the border step. Unlike
                                    // the outer build action, its preconditions include no
                                    // MinRessourcePrecondition for that wood.
                                    FreeAmount = 1,
                                    Repeatable = true,
                                    PayDictionary =
                                    {
                                        [RessourceType.Wood] = 1
                                    },
                                    Preconditions =
                                    {
                                        new MinBorderPrecondition
                                        {
                                            // MinBorderPrecondition with Amount 1 is paired with
                                            // FreeBorderSpacePrecondition, which takes no
                                            // settings.
                                            Amount = 1
                                        },
                                        new FreeBorderSpacePrecondition()
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a one-point building with no animal capacities. It costs 2 stone and 1 reed
        /// and returns 4 wood after placement.
        /// </summary>
        private static Building CreateHolzhandlung()
        {
            return new Building
            {
                BuildingType = BuildingType.Holzhandlung,
                ScoreValue = 1,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 2,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 2 stone and 1 reed.
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The wood gain is attached to the placement, like the other
                            // resource-earning buildings in this class.
                            BuildingType = BuildingType.Holzhandlung,
                            FollowUpActions =
                            {
                                new PlayerEarnRessourceAction
                                {
                                    // Trace: pay 2 stone and 1 reed, earn 4 wood. The net change
                                    // is −2 stone, −1 reed and +4 wood.
                                    Ressources =
                                    {
                                        [RessourceType.Wood] = 4
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a one-point building with capacity for one animal of AnimalType.Any. It costs
        /// 2 wood and 1 reed, and after placement it adds pig capacity to unused fields keyed by
        /// border direction.
        /// </summary>
        private static Building CreateHuettenausbau()
        {
            return new Building
            {
                BuildingType = BuildingType.Huettenausbau,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 2 wood and 1 reed.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The capacity action follows the placement, so the building is placed
                            // before neighbour capacities are added.
                            BuildingType = BuildingType.Huettenausbau,
                            FollowUpActions =
                            {
                                new AddAnimalCapacitiesToUnusedFieldsAction
                                {
                                    // Unlike AddCapacitiesToUnusedRows in CreateHutweidenhuette,
                                    // this property is assigned a new dictionary instead of being
                                    // filled through a collection initializer. Left and Right each
                                    // map to a separate inner dictionary with 1 pig.
                                    AddCapacitiesToUnusedNeighbours = new Dictionary<BorderDirection, Dictionary<AnimalType, int>>
                                    {
                                        [BorderDirection.Left] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Pig] = 1
                                        },
                                        [BorderDirection.Right] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Pig] = 1
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a zero-point building with capacity for one sheep. It costs 2 wood and, after
        /// placement, adds cow capacity to unused fields in the top and middle rows.
        /// </summary>
        private static Building CreateHutweidenhuette()
        {
            return new Building
            {
                BuildingType = BuildingType.Hutweidenhuette,
                ScoreValue = 0,
                AnimalCapacities =
                {
                    [AnimalType.Sheep] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the 2-wood cost.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The row-based capacity action is nested under this placement.
                            BuildingType = BuildingType.Hutweidenhuette,
                            FollowUpActions =
                            {
                                new AddAnimalCapacitiesToUnusedFieldsAction
                                {
                                    // Filled through a collection initializer, so this relies on
                                    // AddCapacitiesToUnusedRows already holding a dictionary after
                                    // construction. Top and Middle each get their own inner
                                    // dictionary with 1 cow.
                                    AddCapacitiesToUnusedRows =
                                    {
                                        [RowType.Top] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Cow] = 1
                                        },
                                        [RowType.Middle] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Cow] = 1
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes the only building in this class with a negative ScoreValue, −2. It holds one
        /// animal of AnimalType.Any and has the three-part cost of 3 wood, 2 stone and 2 reed.
        /// </summary>
        private static Building CreateKnechthuette()
        {
            return new Building
            {
                BuildingType = BuildingType.Knechthuette,
                ScoreValue = -2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Stone] = 2,
                        [RessourceType.Reed] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Three resource preconditions mirror the three costs: 3 wood, 2 stone
                            // and 2 reed.
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The worker action hangs under the placement rather than in
                            // ScoreActions.
                            BuildingType = BuildingType.Knechthuette,
                            FollowUpActions =
                            {
                                new AddWorkerPerRoundAction
                                {
                                    // Amount 1 is passed to the per-round worker action.
                                    Amount = 1
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with capacity for three cows. It costs 3 wood and 1 stone
        /// and grants two cows after placement.
        /// </summary>
        private static Building CreateRinderfarm()
        {
            return new Building
            {
                BuildingType = BuildingType.Rinderfarm,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Cow] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Stone] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 3 wood and 1 stone.
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Stone
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The cow grant is a follow-up of the placement.
                            BuildingType = BuildingType.Rinderfarm,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    // EarnedAnimals gives 2 cows, fewer than the building's cow
                                    // capacity of 3.
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Cow] = 2
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with the largest capacity here, four animals of
        /// AnimalType.Any. It costs 3 wood and 1 reed.
        /// </summary>
        private static Building CreateScheune()
        {
            return new Building
            {
                BuildingType = BuildingType.Scheune,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 4
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 3 wood and 1 reed.
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Plain placement with no follow-ups.
                            BuildingType = BuildingType.Scheune
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a one-point building with capacity for one sheep. It costs 2 wood and adds a
        /// reed discount after placement.
        /// </summary>
        private static Building CreateSchilfhuette()
        {
            return new Building
            {
                BuildingType = BuildingType.Schilfhuette,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Sheep] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the 2-wood cost.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // The discount action is nested under the placement, the same pattern
                            // as CreateSteinhauerei and CreateWerkstaette.
                            BuildingType = BuildingType.Schilfhuette,
                            FollowUpActions =
                            {
                                new AddDiscountAction
                                {
                                    // DiscountDict holds a single entry: reed, 1.
                                    DiscountDict =
                                    {
                                        [RessourceType.Reed] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with no animal capacities. It costs 3 wood and adds a
        /// stone discount after placement.
        /// </summary>
        private static Building CreateSteinhauerei()
        {
            return new Building
            {
                BuildingType = BuildingType.Steinhauerei,
                ScoreValue = 2,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the single 3-wood cost.
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Discount follow-up under the placement, matching CreateSchilfhuette
                            // except for the resource discounted.
                            BuildingType = BuildingType.Steinhauerei,
                            FollowUpActions =
                            {
                                new AddDiscountAction
                                {
                                    // DiscountDict holds a single entry: stone, 1.
                                    DiscountDict =
                                    {
                                        [RessourceType.Stone] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with room for two animals of AnimalType.Any. It costs 2
        /// wood, and after placement one chosen animal is paid and one chosen animal is earned.
        /// </summary>
        private static Building CreateViehmarkt()
        {
            return new Building
            {
                BuildingType = BuildingType.Viehmarkt,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the 2-wood cost.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Nesting runs placement → pay chosen animal → earn chosen animal, so
                            // the earn step sits under the pay step.
                            BuildingType = BuildingType.Viehmarkt,
                            FollowUpActions =
                            {
                                new PayChosenAnimalAction
                                {
                                    // This list, the precondition's list and the earn action's
                                    // list each name the same four animal types as separate List
                                    // instances, so all three must be edited together.
                                    Amount = 1,
                                    AnimalTypes = new List<AnimalType>
                                    {
                                        AnimalType.Sheep,
                                        AnimalType.Pig,
                                        AnimalType.Cow,
                                        AnimalType.Horse
                                    },
                                    Preconditions =
                                    {
                                        new MinAnimalOfMultipleTypesPrecondition
                                        {
                                            // Requires at least 1 animal from the four types
                                            // before the pay step's configuration applies.
                                            Amount = 1,
                                            AnimalTypes = new List<AnimalType>
                                            {
                                                AnimalType.Sheep,
                                                AnimalType.Pig,
                                                AnimalType.Cow,
                                                AnimalType.Horse
                                            }
                                        }
                                    },
                                    FollowUpActions =
                                    {
                                        new PlayerEarnChosenAnimalAction
                                        {
                                            // Amount 1 over the same four types as the payment.
                                            // The exchange is one animal paid for one chosen
                                            // animal, so the animal count is unchanged.
                                            Amount = 1,
                                            AnimalTypes = new List<AnimalType>
                                            {
                                                AnimalType.Sheep,
                                                AnimalType.Pig,
                                                AnimalType.Cow,
                                                AnimalType.Horse
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a three-point building with room for three animals of AnimalType.Any. It costs
        /// 3 wood, 1 stone and 1 reed and is the only building here whose follow-up is
        /// UpgradeWohnhuetteAction instead of PlaceBuildingAction.
        /// </summary>
        private static Building CreateWohnstallhaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Wohnstallhaus,
                ScoreValue = 3,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Stone] = 1,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new BuiltWohnhuettePrecondition(),
                        new MinRessourcePrecondition
                        {
                            Amount = 3,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new UpgradeWohnhuetteAction
                        {
                            // BuildingType on the upgrade action names this building. The
                            // precondition list opens with BuiltWohnhuettePrecondition and still
                            // contains the farm-field check.
                            BuildingType = BuildingType.Wohnstallhaus
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Describes a two-point building with no animal capacities. It costs 1 wood and 1 stone
        /// and adds a discount on both of those resources after placement.
        /// </summary>
        private static Building CreateWerkstaette()
        {
            return new Building
            {
                BuildingType = BuildingType.Werkstaette,
                ScoreValue = 2,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 1,
                        [RessourceType.Stone] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Mirrors the costs of 1 wood and 1 stone.
                            Amount = 1,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Stone
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            // Discount follow-up under the placement, as in the other discount
                            // buildings.
                            BuildingType = BuildingType.Werkstaette,
                            FollowUpActions =
                            {
                                new AddDiscountAction
                                {
                                    // The only discount here with two entries, wood 1 and stone 1,
                                    // covering exactly the two resources this building costs.
                                    DiscountDict =
                                    {
                                        [RessourceType.Wood] = 1,
                                        [RessourceType.Stone] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }
    }
}
