/*
 * Builds the set of farm buildings a game uses. Each building is a Building object that carries
 * animal capacities, score data and a tree of nested build actions. CreateAllBuildings always adds
 * seven base buildings. It then adds at most four special buildings, chosen from a list of names,
 * by dispatching each name to a private factory method. The two expansion list methods supply the
 * special names the dispatch recognises, and GetExpansionsFromBuildingList maps such names back to
 * expansion identifiers. Every factory builds new objects on each call, so dictionaries from
 * separate calls share no Building, action or precondition instance.
 */
using System.Collections.Generic;
using System.Linq;
using garvoVo.Logic.ABV.Model;
using garvoVo.Logic.ABV.Model.Actions;
using garvoVo.Logic.ABV.Model.Preconditions;

namespace garvoVo.Logic.ABV.Controllers
{
    public static partial class BuildingController
    {
        /// <summary>
        /// Returns a dictionary keyed by BuildingType that holds the seven base buildings plus the
        /// recognised special names. For example, passing "Kuhstall" and "Kontor" yields nine
        /// entries. A null list throws at the Count check. A name that appears twice among the
        /// selected entries makes the second Dictionary.Add throw ArgumentException, which aborts
        /// the whole call. Names that match no case label are skipped without error.
        /// </summary>
        public static Dictionary<BuildingType, Building> CreateAllBuildings(List<string> specialbuildings)
        {
            // The seven base entries are added whatever the input is. None of their types appears
            // as a label in the switch below, so a special name can never collide with a base key.
            var dic = new Dictionary<BuildingType, Building>
            {
                {BuildingType.Fachwerkhaus, CreateFachwerkhaus()},
                {BuildingType.Lagerstaette, CreateLagerstaette()},
                {BuildingType.Schutzhuette, CreateSchutzhuette()},
                {BuildingType.Liegestallung, CreateLiegestallung()},
                {BuildingType.Stall, CreateStall()},
                {BuildingType.Stallung, CreateStallung()},
                {BuildingType.Wohnhuette, CreateWohnhuette()}
            };

            // At most four special names are used. A list of four or fewer is used unchanged and
            // keeps the caller's order. For example, a list of six names is cut down to four by
            // the random pick below, so the result has 7 + 4 = 11 entries if all four are
            // recognised.
            if (specialbuildings.Count > 4)
            {
                // Ordering by a fresh Guid per element acts as a random shuffle, and Take(4) keeps
                // the first four of it, so the pick cannot be repeated or seeded. Reassigning the
                // parameter only replaces the local reference, so the caller's list is not
                // changed. Unrecognised names count toward the four. With five entries of which
                // one is misspelt, drawing the misspelt one leaves only three special buildings.
                specialbuildings =
                    specialbuildings.OrderBy(a => System.Guid.NewGuid())
                        .Take(4)
                        .ToList();
            }

            // Each name is handled on its own. Nothing is remembered between iterations except the
            // dictionary, and that dictionary is what rejects repeated keys.
            foreach (var b in specialbuildings)
            {
                // A string switch compares ordinally and is case-sensitive, so "kuhstall" matches
                // nothing. Because there is no default branch, such a name silently adds nothing.
                switch (b)
                {
                    // These labels follow GetExpansion1Buildings name for name and in the same
                    // order. Each one pairs a name with the BuildingType key and factory of the
                    // same spelling.
                    case "Aufzuchtstation":
                        dic.Add(BuildingType.Aufzuchtstation, CreateAufzuchtstation());
                        break;
                    case "Bauschreinerei":
                        dic.Add(BuildingType.Bauschreinerei, CreateBauschreinerei());
                        break;
                    case "Besamungsstation":
                        dic.Add(BuildingType.Besamungsstation, CreateBesamungsstation());
                        break;
                    case "Blockhuette":
                        dic.Add(BuildingType.Blockhuette, CreateBlockhuette());
                        break;
                    case "Ententeich":
                        dic.Add(BuildingType.Ententeich, CreateEntenteich());
                        break;
                    case "Futterruebenfeld":
                        dic.Add(BuildingType.Futterruebenfeld, CreateFutterruebenfeld());
                        break;
                    case "Futterlager":
                        dic.Add(BuildingType.Futterlager, CreateFutterlager());
                        break;
                    case "Gestuet":
                        dic.Add(BuildingType.Gestuet, CreateGestuet());
                        break;
                    case "GrosserAnbau":
                        dic.Add(BuildingType.GrosserAnbau, CreateGrosserAnbau());
                        break;
                    case "Heimwerkstatt":
                        dic.Add(BuildingType.Heimwerkstatt, CreateHeimwerkstatt());
                        break;
                    case "Heuschober":
                        dic.Add(BuildingType.Heuschober, CreateHeuschober());
                        break;
                    case "Hofbrunnen":
                        dic.Add(BuildingType.Hofbrunnen, CreateHofbrunnen());
                        break;
                    case "Hofladen":
                        dic.Add(BuildingType.Hofladen, CreateHofladen());
                        break;
                    case "Hundezwinger":
                        dic.Add(BuildingType.Hundezwinger, CreateHundezwinger());
                        break;
                    case "Kehlhof":
                        dic.Add(BuildingType.Kehlhof, CreateKehlhof());
                        break;
                    case "KleinerAnbau":
                        dic.Add(BuildingType.KleinerAnbau, CreateKleinerAnbau());
                        break;
                    case "Kuhstall":
                        dic.Add(BuildingType.Kuhstall, CreateKuhstall());
                        break;
                    case "Landhaus":
                        dic.Add(BuildingType.Landhaus, CreateLandhaus());
                        break;
                    case "Reiterhof":
                        dic.Add(BuildingType.Reiterhof, CreateReiterhof());
                        break;
                    case "Rinderhof":
                        dic.Add(BuildingType.Rinderhof, CreateRinderhof());
                        break;
                    case "Saegewerk":
                        dic.Add(BuildingType.Saegewerk, CreateSaegewerk());
                        break;
                    case "Schweinestall":
                        dic.Add(BuildingType.Schweinestall, CreateSchweinestall());
                        break;
                    case "Tennenmeisterei":
                        dic.Add(BuildingType.Tennenmeisterei, CreateTennenmeisterei());
                        break;
                    case "Tischlerei":
                        dic.Add(BuildingType.Tischlerei, CreateTischlerei());
                        break;
                    case "Wildschweingehege":
                        dic.Add(BuildingType.Wildschweingehege, CreateWildschweingehege());
                        break;
                    case "Zaunmeisterei":
                        dic.Add(BuildingType.Zaunmeisterei, CreateZaunmeisterei());
                        break;
                    case "Zuchtstation":
                        dic.Add(BuildingType.Zuchtstation, CreateZuchtstation());
                        break;
                    // From here the labels follow GetExpansion2Buildings in the same order.
                    // Renaming a string in either list means renaming its label here too, or the
                    // name stops producing a building.
                    case "Anlehnhaus":
                        dic.Add(BuildingType.Anlehnhaus, CreateAnlehnhaus());
                        break;
                    case "Baubetrieb":
                        dic.Add(BuildingType.Baubetrieb, CreateBaubetrieb());
                        break;
                    case "Baustoffdepot":
                        dic.Add(BuildingType.Baustoffdepot, CreateBaustoffdepot());
                        break;
                    case "Baustoffhalle":
                        dic.Add(BuildingType.Baustoffhalle, CreateBaustoffhalle());
                        break;
                    case "Biohof":
                        dic.Add(BuildingType.Biohof, CreateBiohof());
                        break;
                    case "Eckhaus":
                        dic.Add(BuildingType.Eckhaus, CreateEckhaus());
                        break;
                    case "Futterstation":
                        dic.Add(BuildingType.Futterstation, CreateFutterstation());
                        break;
                    case "Gasthaus":
                        dic.Add(BuildingType.Gasthaus, CreateGasthaus());
                        break;
                    case "Gemeinschaftshaus":
                        dic.Add(BuildingType.Gemeinschaftshaus, CreateGemeinschaftshaus());
                        break;
                    case "Gutshof":
                        dic.Add(BuildingType.Gutshof, CreateGutshof());
                        break;
                    case "Handelshof":
                        dic.Add(BuildingType.Handelshof, CreateHandelshof());
                        break;
                    case "Heustock":
                        dic.Add(BuildingType.Heustock, CreateHeustock());
                        break;
                    case "Hofzimmerei":
                        dic.Add(BuildingType.Hofzimmerei, CreateHofzimmerei());
                        break;
                    case "Holzhandlung":
                        dic.Add(BuildingType.Holzhandlung, CreateHolzhandlung());
                        break;
                    case "Huettenausbau":
                        dic.Add(BuildingType.Huettenausbau, CreateHuettenausbau());
                        break;
                    case "Hutweidenhuette":
                        dic.Add(BuildingType.Hutweidenhuette, CreateHutweidenhuette());
                        break;
                    case "Knechthuette":
                        dic.Add(BuildingType.Knechthuette, CreateKnechthuette());
                        break;
                    case "Kontor":
                        dic.Add(BuildingType.Kontor, CreateKontor());
                        break;
                    case "Landsitz":
                        dic.Add(BuildingType.Landsitz, CreateLandsitz());
                        break;
                    case "Rentamt":
                        dic.Add(BuildingType.Rentamt, CreateRentamt());
                        break;
                    case "Rinderfarm":
                        dic.Add(BuildingType.Rinderfarm, CreateRinderfarm());
                        break;
                    case "Scheune":
                        dic.Add(BuildingType.Scheune, CreateScheune());
                        break;
                    case "Schilfhuette":
                        dic.Add(BuildingType.Schilfhuette, CreateSchilfhuette());
                        break;
                    case "Steinhauerei":
                        dic.Add(BuildingType.Steinhauerei, CreateSteinhauerei());
                        break;
                    case "Viehmarkt":
                        dic.Add(BuildingType.Viehmarkt, CreateViehmarkt());
                        break;
                    case "Wohnstallhaus":
                        dic.Add(BuildingType.Wohnstallhaus, CreateWohnstallhaus());
                        break;
                    case "Werkstaette":
                        dic.Add(BuildingType.Werkstaette, CreateWerkstaette());
                        break;
                }
            }

            // The dictionary holds between seven and eleven entries, depending on how many of the
            // at most four selected names were recognised.
            return dic;
        }


        /// <summary>
        /// Returns a new list on each call, so a caller may shuffle or trim it without affecting
        /// later calls. It holds 27 names, spelt exactly as the switch labels in CreateAllBuildings
        /// expect. Passing the whole list there exceeds the cap of four, so four of the 27 are
        /// drawn at random.
        /// </summary>
        public static List<string> GetExpansion1Buildings()
        {
            return new List<string>
            {
                "Aufzuchtstation",
                "Bauschreinerei",
                "Besamungsstation",
                "Blockhuette",
                "Ententeich",
                "Futterruebenfeld",
                "Futterlager",
                "Gestuet",
                "GrosserAnbau",
                "Heimwerkstatt",
                "Heuschober",
                "Hofbrunnen",
                "Hofladen",
                "Hundezwinger",
                "Kehlhof",
                "KleinerAnbau",
                "Kuhstall",
                "Landhaus",
                "Reiterhof",
                "Rinderhof",
                "Saegewerk",
                "Schweinestall",
                "Tennenmeisterei",
                "Tischlerei",
                "Wildschweingehege",
                "Zaunmeisterei",
                "Zuchtstation",
            };
        }

        /// <summary>
        /// Like the first expansion list, this returns a new list of 27 names matching the second
        /// block of labels. A concatenation of both lists (54 names) passed to CreateAllBuildings
        /// would still yield only four random specials.
        /// </summary>
        public static List<string> GetExpansion2Buildings()
        {
            return new List<string>
            {
                "Anlehnhaus",
                "Baubetrieb",
                "Baustoffdepot",
                "Baustoffhalle",
                "Biohof",
                "Eckhaus",
                "Futterstation",
                "Gasthaus",
                "Gemeinschaftshaus",
                "Gutshof",
                "Handelshof",
                "Heustock",
                "Hofzimmerei",
                "Holzhandlung",
                "Huettenausbau",
                "Hutweidenhuette",
                "Knechthuette",
                "Kontor",
                "Landsitz",
                "Rentamt",
                "Rinderfarm",
                "Scheune",
                "Schilfhuette",
                "Steinhauerei",
                "Viehmarkt",
                "Wohnstallhaus",
                "Werkstaette",
            };
        }

        /// <summary>
        /// Scans the names once and sets one flag per expansion. It then builds the identifier list
        /// from the flags, so the result holds zero, one or two entries. An empty list, or one with
        /// only unrecognised names, returns an empty list. A null list throws when the foreach
        /// starts.
        /// </summary>
        public static List<string> GetExpansionsFromBuildingList(List<string> buildings)
        {
            // Flags are used instead of adding identifiers inside the loop, so many names from the
            // same expansion still yield that identifier once. For example, "Kuhstall" and
            // "Gestuet" give a single first-expansion entry.
            var inExpansion1 = false;
            var inExpansion2 = false;

            foreach (var building in buildings)
            {
                switch (building)
                {
                    // This block repeats the 27 names of GetExpansion1Buildings. A name added to
                    // that list must also be added here, or it will not report its expansion.
                    case "Aufzuchtstation":
                    case "Bauschreinerei":
                    case "Besamungsstation":
                    case "Blockhuette":
                    case "Ententeich":
                    case "Futterruebenfeld":
                    case "Futterlager":
                    case "Gestuet":
                    case "GrosserAnbau":
                    case "Heimwerkstatt":
                    case "Heuschober":
                    case "Hofbrunnen":
                    case "Hofladen":
                    case "Hundezwinger":
                    case "Kehlhof":
                    case "KleinerAnbau":
                    case "Kuhstall":
                    case "Landhaus":
                    case "Reiterhof":
                    case "Rinderhof":
                    case "Saegewerk":
                    case "Schweinestall":
                    case "Tennenmeisterei":
                    case "Tischlerei":
                    case "Wildschweingehege":
                    case "Zaunmeisterei":
                    case "Zuchtstation":
                        inExpansion1 = true;
                        break;
                    // This block repeats the 27 names of GetExpansion2Buildings and has the same
                    // rule. A base building name such as "Stall" matches neither block, so it sets
                    // no flag.
                    case "Anlehnhaus":
                    case "Baubetrieb":
                    case "Baustoffdepot":
                    case "Baustoffhalle":
                    case "Biohof":
                    case "Eckhaus":
                    case "Futterstation":
                    case "Gasthaus":
                    case "Gemeinschaftshaus":
                    case "Gutshof":
                    case "Handelshof":
                    case "Heustock":
                    case "Hofzimmerei":
                    case "Holzhandlung":
                    case "Huettenausbau":
                    case "Hutweidenhuette":
                    case "Knechthuette":
                    case "Kontor":
                    case "Landsitz":
                    case "Rentamt":
                    case "Rinderfarm":
                    case "Scheune":
                    case "Schilfhuette":
                    case "Steinhauerei":
                    case "Viehmarkt":
                    case "Wohnstallhaus":
                    case "Werkstaette":
                        inExpansion2 = true;
                        break;
                }
            }

            // The output order is fixed by the two checks below, not by the input order. Both
            // ["Kontor","Kuhstall"] and ["Kuhstall","Kontor"] give the first-expansion identifier
            // followed by the second.
            var expansions = new List<string>();
            if (inExpansion1) expansions.Add("com.ixmetia.abv.expansion1");
            if (inExpansion2) expansions.Add("com.ixmetia.abv.expansion2");

            return expansions;
        }

        /// <summary>
        /// Configures the building with the only negative ScoreValue among these factories, -3. It
        /// holds one animal of any type. The build cost is 4 wood, 3 stone and 2 reed, and an extra
        /// worker-per-round action sits under the placement step.
        /// </summary>
        private static Building CreateRentamt()
        {
            // Property initializers written as "AnimalCapacities = { [key] = value }" set entries
            // on the dictionary that the Building already holds instead of assigning a new one, so
            // they rely on Building creating these collections itself. Repeating a key in such an
            // initializer overwrites the earlier value rather than throwing.
            return new Building
            {
                BuildingType = BuildingType.Rentamt,
                ScoreValue = -3,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 4,
                        [RessourceType.Stone] = 3,
                        [RessourceType.Reed] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Each MinRessourcePrecondition repeats one PayDictionary entry: 4
                            // wood, 3 stone and 2 reed. When the cost changes, both places must
                            // change together, or the shown check and the charged amount drift
                            // apart.
                            Amount = 4,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 3,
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
                            // The AddWorkerPerRoundAction with Amount 1 is a follow-up of the
                            // placement, not of the payment. It is therefore reached only through
                            // the PlaceBuildingAction branch of this tree.
                            BuildingType = BuildingType.Rentamt,
                            FollowUpActions =
                            {
                                new AddWorkerPerRoundAction
                                {
                                    Amount = 1
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building with ScoreValue 7 and room for two animals of any type, at a
        /// cost of 1 wood and 3 stone. Its score action reduces the score per building in the
        /// bottom row.
        /// </summary>
        private static Building CreateLandsitz()
        {
            return new Building
            {
                BuildingType = BuildingType.Landsitz,
                ScoreValue = 7,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                ScoreActions =
                {
                    new BuildingLoseScorePerBuildingInRowAction
                    {
                        // The BaseScore of 7 repeats the ScoreValue above, and MalusPerBuilding is
                        // 2 for the bottom row. Changing the building's value means changing both
                        // numbers. The action's BuildingType must also stay Landsitz to point at
                        // this building.
                        RowType = RowType.Bottom,
                        MalusPerBuilding = 2,
                        BaseScore = 7,
                        BuildingType = BuildingType.Landsitz
                    }
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 1,
                        [RessourceType.Stone] = 3
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The precondition amounts mirror the cost of 1 wood and 3 stone. A
                            // single buildable farm field is also required, as with most buildings
                            // here.
                            Amount = 1,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 3,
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
                            BuildingType = BuildingType.Landsitz
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Mirrors the Landsitz setup but uses the top row, horse capacity 2 instead of any type,
        /// and a cost of 2 wood and 2 stone.
        /// </summary>
        private static Building CreateKontor()
        {
            return new Building
            {
                BuildingType = BuildingType.Kontor,
                ScoreValue = 7,
                AnimalCapacities =
                {
                    [AnimalType.Horse] = 2
                },
                ScoreActions =
                {
                    new BuildingLoseScorePerBuildingInRowAction
                    {
                        // RowType Top with BaseScore 7 and MalusPerBuilding 2. These keep
                        // BaseScore equal to ScoreValue, as in Landsitz, so the two definitions
                        // differ only in row, capacity and cost.
                        RowType = RowType.Top,
                        MalusPerBuilding = 2,
                        BaseScore = 7,
                        BuildingType = BuildingType.Kontor
                    }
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
                            // The preconditions cover the 2 wood and 2 stone in PayDictionary,
                            // plus one buildable farm field.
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
                            BuildingType = BuildingType.Kontor
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 4 with room for two pigs. It costs 2 stone and also
        /// requires and gives up one pig and one cow. A horse is granted after placement.
        /// </summary>
        private static Building CreateGasthaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Gasthaus,
                ScoreValue = 4,
                AnimalCapacities =
                {
                    [AnimalType.Pig] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The animal precondition lists exactly the animals the
                            // PayAnimalAction below takes: one pig and one cow. If one of them
                            // changes without the other, the requirement and the payment no longer
                            // match.
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new MinAnimalAmountPrecondition
                        {
                            Animals =
                            {
                                [AnimalType.Pig] = 1,
                                [AnimalType.Cow] = 1
                            }
                        },
                        new BuildableFarmfieldPrecondition
                        {
                            Amount = 1
                        }
                    },
                    FollowUpActions =
                    {
                        new PayAnimalAction
                        {
                            // PayAnimalAction is listed before PlaceBuildingAction in the same
                            // follow-up list. The animal payment is a sibling of the placement,
                            // not nested under it.
                            PayDictionary =
                            {
                                [AnimalType.Pig] = 1,
                                [AnimalType.Cow] = 1
                            }
                        },
                        new PlaceBuildingAction
                        {
                            BuildingType = BuildingType.Gasthaus,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    // The horse is earned under the placement, one level deeper
                                    // than the animal payment.
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Horse] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 4 with no animal capacity set. It costs 2 wood, 3 stone
        /// and 1 reed, and its placement triggers DoubleAnimalsOnFarmFieldsWithOneAnimalAction.
        /// </summary>
        private static Building CreateBiohof()
        {
            return new Building
            {
                BuildingType = BuildingType.Biohof,
                ScoreValue = 4,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Stone] = 3,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The three resource preconditions mirror the 2 wood, 3 stone and 1
                            // reed cost.
                            Amount = 2,
                            RessourceType = RessourceType.Wood
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 3,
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
                            // The doubling action takes no parameters, so all of its behaviour
                            // lies in that action type. It sits under the placement step.
                            BuildingType = BuildingType.Biohof,
                            FollowUpActions =
                            {
                                new DoubleAnimalsOnFarmFieldsWithOneAnimalAction()
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures a plain building worth 1 with room for one horse, costing 2 stone. It has no
        /// follow-up besides placement.
        /// </summary>
        private static Building CreateBaustoffdepot()
        {
            return new Building
            {
                BuildingType = BuildingType.Baustoffdepot,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Horse] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // Here RessourceType is set before Amount. The order of property
                            // initializers has no effect on the resulting object.
                            RessourceType = RessourceType.Stone,
                            Amount = 2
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
                            BuildingType = BuildingType.Baustoffdepot
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 2, costing 2 wood and 1 stone. Its placement grants the
        /// player an extra optional action that places a Stall on an unbuilt Futtertrog for stone.
        /// </summary>
        private static Building CreateBaubetrieb()
        {
            return new Building
            {
                BuildingType = BuildingType.Baubetrieb,
                ScoreValue = 2,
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
                            RessourceType = RessourceType.Wood,
                            Amount = 2
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 1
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
                            // AddPlayerActionAction holds an OptionalAction as data instead of
                            // running its steps directly. The stone payment and Stall placement
                            // inside it are therefore a separate choice, not part of this build.
                            BuildingType = BuildingType.Baubetrieb,
                            FollowUpActions =
                            {
                                new AddPlayerActionAction
                                {
                                    // The optional action needs at least 2 stone and an unbuilt
                                    // Futtertrog. Its placement also carries
                                    // OnUnbuiltFuttertrogPrecondition, so the Stall target is
                                    // checked again at the point of placing.
                                    NewAction = new OptionalAction
                                    {
                                        LocaCode = "Optional_Baubetrieb",
                                        Preconditions =
                                        {
                                            new MinRessourcePrecondition
                                            {
                                                // The 2 stone here is below the regular Stall cost
                                                // of 3 stone and 1 reed in CreateStall. Built this
                                                // way, a Stall costs one stone less and no reed.
                                                RessourceType = RessourceType.Stone,
                                                Amount = 2
                                            },
                                            new UnbuiltFuttertrogPrecondition()
                                        },
                                        FollowUpActions =
                                        {
                                            new PayRessourceAction
                                            {
                                                // This PayDictionary is given only a stone entry, so
                                                // this route charges no reed for the Stall.
                                                PayDictionary = {[RessourceType.Stone] = 2},
                                                FollowUpActions =
                                                {
                                                    new PlaceBuildingAction
                                                    {
                                                        // The placement uses BuildingType.Stall directly
                                                        // rather than calling CreateStall. The normal Stall
                                                        // build action and its preconditions are not part of
                                                        // this path.
                                                        BuildingType = BuildingType.Stall,
                                                        Preconditions =
                                                        {
                                                            new OnUnbuiltFuttertrogPrecondition()
                                                        }
                                                    }
                                                }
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
        /// Configures the building worth 1 with room for one sheep, costing 1 stone. After
        /// placement it offers an optional choice of a further special building.
        /// </summary>
        private static Building CreateAnlehnhaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Anlehnhaus,
                AnimalCapacities =
                {
                    [AnimalType.Sheep] = 1
                },
                ScoreValue = 1,
                BuildAction = new PayRessourceAction()
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 1
                    },
                    Preconditions =
                    {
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
                            // The OptionalAction is a direct follow-up of the placement here,
                            // unlike the AddPlayerActionAction wrapper in Baubetrieb and Kehlhof.
                            BuildingType = BuildingType.Anlehnhaus,
                            FollowUpActions =
                            {
                                new OptionalAction
                                {
                                    // Both preconditions gate the choice: the player must be able
                                    // to afford a special building, and an unused farm field must
                                    // neighbour this building. ChooseSpecialBuildingAction
                                    // receives the Anlehnhaus flag set to true.
                                    LocaCode = "Optional_Anlehnhaus",
                                    Preconditions =
                                    {
                                        new CanAffordSpecialBuildingPrecondition(),
                                        new UnusedFarmfieldAsNeighbourPrecondition
                                        {
                                             BuildingType = BuildingType.Anlehnhaus
                                        }
                                    },
                                    FollowUpActions =
                                    {
                                        new ChooseSpecialBuildingAction {Anlehnhaus = true}
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building with room for two animals of any type, costing 2 wood and 3
        /// stone. No ScoreValue is assigned, so the Building default applies. Its effect lives in
        /// AfterReproductionActions instead of the build tree.
        /// </summary>
        private static Building CreateZuchtstation()
        {
            var b = new Building
            {
                BuildingType = BuildingType.Zuchtstation,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Stone] = 3
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The stone precondition is listed before the wood one, the reverse of
                            // PayDictionary. Only the amounts (3 stone, 2 wood) need to agree, not
                            // the order.
                            Amount = 3,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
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
                            BuildingType = BuildingType.Zuchtstation
                        }
                    }
                },
                AfterReproductionActions =
                {
                    new AdditionalReproductionAction
                    {
                        // The extra reproduction carries FinalRoundPrecondition, so this
                        // after-reproduction hook is limited to the final round.
                        Preconditions =
                        {
                            new FinalRoundPrecondition()
                        }
                    }
                }
            };

            // The building is assembled in a local before returning, which gives the same result
            // as returning the initializer directly.
            return b;
        }

        /// <summary>
        /// Configures the building with room for one animal of any type, costing 1 stone and 1
        /// reed. After placement it offers an optional, repeatable border placement paid in wood.
        /// </summary>
        private static Building CreateZaunmeisterei()
        {
            return new Building
            {
                BuildingType = BuildingType.Zaunmeisterei,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 1,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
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
                            BuildingType = BuildingType.Zaunmeisterei,
                            FollowUpActions =
                            {
                                new OptionalAction
                                {
                                    // This OptionalAction has no preconditions of its own. All
                                    // gating for the border placement sits on the
                                    // PlaceBorderAction inside it.
                                    LocaCode = "Optional_Zaunmeisterei",
                                    FollowUpActions =
                                    {
                                        new PlaceBorderAction
                                        {
                                            // FreeAmount 0 with a cost of 1 wood and Repeatable
                                            // true means every border placed through this route is
                                            // paid for. The Reiterhof hook, by contrast, sets
                                            // FreeAmount 1 with an empty cost.
                                            FreeAmount = 0,
                                            PayDictionary = {[RessourceType.Wood] = 1},
                                            Repeatable = true,
                                            Preconditions =
                                            {
                                                new MinBorderPrecondition
                                                {
                                                    // The three preconditions require at least one
                                                    // border, at least one wood to match the 1-wood
                                                    // cost, and free border space.
                                                    Amount = 1
                                                },
                                                new MinRessourcePrecondition
                                                {
                                                    RessourceType = RessourceType.Wood,
                                                    Amount = 1
                                                },
                                                new FreeBorderSpacePrecondition()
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
        /// Configures the building with room for two pigs, costing 2 wood. After placement it adds
        /// pig capacity to unused fields in the top row.
        /// </summary>
        private static Building CreateWildschweingehege()
        {
            return new Building
            {
                BuildingType = BuildingType.Wildschweingehege,
                AnimalCapacities =
                {
                    [AnimalType.Pig] = 2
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
                            BuildingType = BuildingType.Wildschweingehege,
                            FollowUpActions =
                            {
                                new AddAnimalCapacitiesToUnusedFieldsAction
                                {
                                    // Only the top row gets an entry, adding one pig of capacity.
                                    // Hundezwinger uses the same action with two rows and sheep.
                                    AddCapacitiesToUnusedRows =
                                    {
                                        [RowType.Top] = new Dictionary<AnimalType, int>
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
        /// Configures a building with no score or capacity, costing 1 stone and 1 reed. Its effect
        /// is an optional trough placement offered in the first before-reproduction step.
        /// </summary>
        private static Building CreateTischlerei()
        {
            var t = new Building
            {
                BuildingType = BuildingType.Tischlerei,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 1,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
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
                            BuildingType = BuildingType.Tischlerei
                        }
                    }
                },
                BeforeReproduction1Actions =
                {
                    new OptionalAction
                    {
                        // This optional action sits in BeforeReproduction1Actions, not in the
                        // build tree, so it is offered as part of that phase rather than at build
                        // time.
                        LocaCode = "Optional_Tischlerei",
                        FollowUpActions =
                        {
                            new PayRessourceAction
                            {
                                // The 2 wood is charged by the outer PayRessourceAction. The
                                // nested trough action then has FreeAmount 1 and an empty cost, so
                                // the wood is the whole price of the trough.
                                PayDictionary = {[RessourceType.Wood] = 2},
                                FollowUpActions =
                                {
                                    new PlaceFutterTrogAction
                                    {
                                        // A new empty dictionary is assigned to PayDictionary,
                                        // replacing whatever the action held, so this trough step
                                        // itself lists no cost.
                                        FreeAmount = 1,
                                        PayDictionary = new Dictionary<RessourceType, int>()
                                    }
                                }
                            }
                        },
                        Preconditions =
                        {
                            new FreeFutterTrogPrecondition(),
                            new MinRessourcePrecondition
                            {
                                Amount = 2,
                                RessourceType = RessourceType.Wood
                            },
                            new FreeFutterTrogFieldPrecondition()
                        }
                    }
                }
            };

            // The preconditions need a free trough, 2 wood to cover the outer payment, and a free
            // trough field. The same pair of trough checks appears in the Hofbrunnen turn action.
            return t;
        }

        /// <summary>
        /// Configures a building with no score or capacity, costing 1 stone and 1 reed. After
        /// placement the player earns one animal chosen from pig or cow.
        /// </summary>
        private static Building CreateTennenmeisterei()
        {
            return new Building
            {
                BuildingType = BuildingType.Tennenmeisterei,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 1,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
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
                            BuildingType = BuildingType.Tennenmeisterei,
                            FollowUpActions =
                            {
                                new PlayerEarnChosenAnimalAction
                                {
                                    // Amount 1 with a list of two types limits the choice to pig
                                    // or cow. Schutzhuette offers four types, and Kehlhof gives no
                                    // list at all.
                                    Amount = 1,
                                    AnimalTypes = new List<AnimalType>
                                    {
                                        AnimalType.Pig,
                                        AnimalType.Cow
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building with room for three pigs, costing 4 wood and 1 reed. A pig is
        /// granted after placement. Its score comes from a BuildingEarnScoreByMinAnimalsAction
        /// rather than ScoreValue.
        /// </summary>
        private static Building CreateSchweinestall()
        {
            return new Building
            {
                BuildingType = BuildingType.Schweinestall,
                AnimalCapacities =
                {
                    [AnimalType.Pig] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Reed] = 1,
                        [RessourceType.Wood] = 4
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
                            RessourceType = RessourceType.Reed
                        },
                        new MinRessourcePrecondition
                        {
                            Amount = 4,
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
                            // The pig is earned under the placement, so the building exists before
                            // the animal is granted.
                            BuildingType = BuildingType.Schweinestall,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Pig] = 1
                                    }
                                }
                            }
                        }
                    }
                },
                ScoreActions =
                {
                    new BuildingEarnScoreByMinAnimalsAction
                    {
                        // The pig entry holds the pair (13, 4) with BaseScore 0. Kuhstall uses the
                        // same action with (11, 4) for cows, so the two differ only in animal and
                        // first value.
                        ScoreByAnimals =
                        {
                            [AnimalType.Pig] = new KeyValuePair<int, int>(13, 4)
                        },
                        BaseScore = 0,
                        BuildingType = BuildingType.Schweinestall
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 4, costing 5 stone, the largest single-resource cost among
        /// these factories. Placing it adds a wood discount of 1.
        /// </summary>
        private static Building CreateSaegewerk()
        {
            return new Building
            {
                BuildingType = BuildingType.Saegewerk,
                ScoreValue = 4,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 5
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            Amount = 5,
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
                            BuildingType = BuildingType.Saegewerk,
                            FollowUpActions =
                            {
                                new AddDiscountAction
                                {
                                    // The discount dictionary has a single wood entry of 1. Other
                                    // resource types get no entry here.
                                    DiscountDict =
                                    {
                                        [RessourceType.Wood] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 1 with room for three cows, costing 2 stone and 2 wood. It
        /// has no follow-up besides placement.
        /// </summary>
        private static Building CreateRinderhof()
        {
            return new Building
            {
                BuildingType = BuildingType.Rinderhof,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Cow] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 2,
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            Amount = 2,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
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
                            BuildingType = BuildingType.Rinderhof
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 2 with room for two horses, costing 3 stone and 2 wood. In
        /// the first before-reproduction step it offers a free border when a horse is born.
        /// </summary>
        private static Building CreateReiterhof()
        {
            return new Building
            {
                BuildingType = BuildingType.Reiterhof,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Horse] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 3,
                        [RessourceType.Wood] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            Amount = 3,
                            RessourceType = RessourceType.Stone
                        },
                        new MinRessourcePrecondition
                        {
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
                            BuildingType = BuildingType.Reiterhof
                        }
                    }
                },
                BeforeReproduction1Actions =
                {
                    new OptionalAction
                    {
                        // This optional hook sits in BeforeReproduction1Actions and is gated on
                        // three conditions: a horse birth, at least one border, and free border
                        // space.
                        LocaCode = "Optional_Reiterhof",
                        Preconditions =
                        {
                            new AnimalBirthPrecondition
                            {
                                // AnimalBirthPrecondition is given only AnimalType.Horse, so
                                // births of other animals do not satisfy this gate.
                                AnimalType = AnimalType.Horse
                            },
                            new MinBorderPrecondition
                            {
                                Amount = 1
                            },
                            new FreeBorderSpacePrecondition()
                        },
                        FollowUpActions =
                        {
                            new PlaceBorderAction
                            {
                                // FreeAmount 1 with an empty PayDictionary makes this border cost
                                // nothing. It also has no Repeatable flag, unlike the paid,
                                // repeatable border in Zaunmeisterei.
                                FreeAmount = 1,
                                PayDictionary = new Dictionary<RessourceType, int>()
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 1 with room for three animals of any type, costing 3 wood
        /// and 3 stone. Placing it grants a cow and then farm fields.
        /// </summary>
        private static Building CreateLandhaus()
        {
            return new Building
            {
                BuildingType = BuildingType.Landhaus,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Stone] = 3
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Wood,
                            Amount = 3
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 3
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
                            BuildingType = BuildingType.Landhaus,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    // PlayerEarnFarmFieldsAction is nested under the cow-earning
                                    // action instead of being its sibling. The farm-field grant is
                                    // therefore reached only through the cow step.
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Cow] = 1
                                    },
                                    FollowUpActions =
                                    {
                                        new PlayerEarnFarmFieldsAction()
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Assembled in stages. The initializer sets type and capacity, then a score action is
        /// added to ScoreActions, and finally BuildAction is assigned. The result matches a single
        /// initializer, provided ScoreActions already exists on a new Building.
        /// </summary>
        private static Building CreateKuhstall()
        {
            var b = new Building
            {
                BuildingType = BuildingType.Kuhstall,
                AnimalCapacities =
                {
                    [AnimalType.Cow] = 3
                }
            };

            // The cow pair (11, 4) with BaseScore 0 mirrors the pig pair (13, 4) in Schweinestall.
            // No ScoreValue is set, so the score action carries the building's scoring.
            b.ScoreActions.Add(new BuildingEarnScoreByMinAnimalsAction
            {
                ScoreByAnimals =
                {
                    [AnimalType.Cow] = new KeyValuePair<int, int>(11, 4)
                },
                BaseScore = 0,
                BuildingType = BuildingType.Kuhstall
            });

            // The cost is 4 wood and 1 reed, the same as Schweinestall. Here the wood precondition
            // comes first, which does not matter because only the amounts must match.
            b.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Reed] = 1,
                    [RessourceType.Wood] = 4
                },
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
                        Amount = 4,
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
                        BuildingType = BuildingType.Kuhstall,
                        FollowUpActions =
                        {
                            new PlayerEarnAnimalAction
                            {
                                EarnedAnimals =
                                {
                                    [AnimalType.Cow] = 1
                                }
                            }
                        }
                    }
                }
            };

            return b;
        }

        /// <summary>
        /// Configures the building with room for one animal of any type, costing 1 stone. It scores
        /// 2 per neighbouring field with a building, with BaseScore 0.
        /// </summary>
        private static Building CreateKleinerAnbau()
        {
            var b = new Building
            {
                BuildingType = BuildingType.KleinerAnbau,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                }
            };

            // The same per-neighbour action and rate of 2 appear in GrosserAnbau. Changing the
            // rate in one does not change the other.
            b.ScoreActions.Add(new BuildingEarnScorePerNeighbourFieldWithBuildingAction
            {
                ScorePerNeighbour = 2,
                BuildingType = BuildingType.KleinerAnbau,
                BaseScore = 0
            });

            b.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Stone] = 1
                },
                Preconditions =
                {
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
                        BuildingType = BuildingType.KleinerAnbau
                    }
                }
            };

            return b;
        }

        /// <summary>
        /// Configures the building worth 3 with room for two animals of any type, costing 2 wood
        /// and 2 reed. Its placement grants an extra optional action that trades animals of
        /// different types for a chosen animal.
        /// </summary>
        private static Building CreateKehlhof()
        {
            return new Building
            {
                ScoreValue = 3,
                BuildingType = BuildingType.Kehlhof,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 2,
                        [RessourceType.Reed] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Wood,
                            Amount = 2
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 2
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
                            BuildingType = BuildingType.Kehlhof,
                            FollowUpActions =
                            {
                                new AddPlayerActionAction
                                {
                                    NewAction = new OptionalAction
                                    {
                                        LocaCode = "Optional_Kehlhof",
                                        Preconditions =
                                        {
                                            new MinAnimalOfMultipleTypesPrecondition
                                            {
                                                // The optional action needs at least 2 animals drawn
                                                // from cow, sheep, horse and pig, with
                                                // SingleFromDifferenTypes set. A
                                                // GamePhasePrecondition also limits it to the Work
                                                // phase.
                                                Amount = 2,
                                                AnimalTypes = new List<AnimalType>
                                                {
                                                    AnimalType.Cow,
                                                    AnimalType.Sheep,
                                                    AnimalType.Horse,
                                                    AnimalType.Pig
                                                },
                                                SingleFromDifferenTypes = true
                                            },
                                            new GamePhasePrecondition
                                            {
                                                Phase = GamePhase.Work,
                                            }
                                        },
                                        FollowUpActions =
                                        {
                                            new PayDifferentAnimalAction
                                            {
                                                // PayDifferentAnimalAction takes Amount 1 and
                                                // AnimalTypeAmount 2 with DependentEarning set.
                                                // These line up with the precondition's Amount 2
                                                // over different types.
                                                Amount = 1,
                                                AnimalTypeAmount = 2,
                                                DependentEarning = true,
                                                FollowUpActions =
                                                {
                                                    new PlayerEarnChosenAnimalAction
                                                    {
                                                        // This PlayerEarnChosenAnimalAction sets only Amount
                                                        // 1 and no AnimalTypes list, unlike the other
                                                        // chosen-animal grants in this class. The allowed
                                                        // types then depend on the action's own defaults.
                                                        Amount = 1
                                                    }
                                                }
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
        /// Configures a building with no score or capacity, costing 1 wood. Placing it adds sheep
        /// capacity to unused fields in the middle and bottom rows.
        /// </summary>
        private static Building CreateHundezwinger()
        {
            return new Building
            {
                BuildingType = BuildingType.Hundezwinger,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            Amount = 1,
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
                            BuildingType = BuildingType.Hundezwinger,
                            FollowUpActions = {
                                new AddAnimalCapacitiesToUnusedFieldsAction
                                {
                                    // Each of the two rows gets its own dictionary with one sheep
                                    // of capacity. The top row has no entry, so it is left out.
                                    AddCapacitiesToUnusedRows =
                                    {
                                        [RowType.Middle] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Sheep] = 1
                                        },
                                        [RowType.Bottom] = new Dictionary<AnimalType, int>
                                        {
                                            [AnimalType.Sheep] = 1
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
        /// Configures the building with room for one sheep, costing 1 wood, and limited to the
        /// bottom row through RowEmptySpacePrecondition. Placing it grants a chosen resource under
        /// a road-row condition and a chosen animal from four types.
        /// </summary>
        private static Building CreateHofladen()
        {
            var hofladen = new Building
            {
                BuildingType = BuildingType.Hofladen,
                AnimalCapacities =
                {
                    [AnimalType.Sheep] = 1
                }
            };

            // BuildAction is assigned after construction. Its preconditions add a bottom-row
            // empty-space check to the usual wood and farm-field checks.
            hofladen.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Wood] = 1
                },
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Wood,
                        Amount = 1
                    },
                    new BuildableFarmfieldPrecondition
                    {
                        Amount = 1
                    },
                    new RowEmptySpacePrecondition
                    {
                        RowTypes =
                        {
                            RowType.Bottom
                        }
                    }
                },
                FollowUpActions =
                {
                    new PlaceBuildingAction
                    {
                        // The bottom-row check is repeated on the PlaceBuildingAction itself, so
                        // it applies at placement as well as on the outer build action.
                        Preconditions =
                        {
                            new RowEmptySpacePrecondition
                            {
                                RowTypes =
                                {
                                    RowType.Bottom
                                }
                            }
                        },
                        BuildingType = BuildingType.Hofladen,
                        FollowUpActions =
                        {
                            new PlayerEarnChosenRessourceAction
                            {
                                // Only the chosen-resource grant carries InRoadRowPrecondition.
                                // The chosen-animal grant that follows has no condition on this
                                // action.
                                Preconditions =
                                {
                                    new InRoadRowPrecondition
                                    {
                                        // Blocking is set to true on this precondition. The grant
                                        // it guards has Amount 1 and names no resource types.
                                        Blocking = true
                                    }
                                },
                                Amount = 1
                            },
                            new PlayerEarnChosenAnimalAction
                            {
                                AnimalTypes = new List<AnimalType>
                                {
                                    AnimalType.Sheep,
                                    AnimalType.Cow,
                                    AnimalType.Pig,
                                    AnimalType.Horse
                                },
                                Amount = 1
                            }
                        }
                    }
                }
            };

            return hofladen;
        }

        /// <summary>
        /// Configures a building with no score or capacity, costing 1 wood and 2 stone. Its effect
        /// is a turn action that may place a free trough within a band of rounds.
        /// </summary>
        private static Building CreateHofbrunnen()
        {
            return new Building
            {
                BuildingType = BuildingType.Hofbrunnen,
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
                            RessourceType = RessourceType.Wood,
                            Amount = 1
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 2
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
                            BuildingType = BuildingType.Hofbrunnen
                        }
                    }
                },
                OnTurnActions =
                {
                    new PlaceFutterTrogAction
                    {
                        // This trough action is in OnTurnActions rather than the build tree. It
                        // has FreeAmount 1 and an empty PayDictionary, so each placement it makes
                        // costs nothing.
                        FreeAmount = 1,
                        PayDictionary = new Dictionary<RessourceType, int>(),
                        Preconditions =
                        {
                            new MinRoundIndexPrecondition
                            {
                                // The round window is bounded below by index 5 and above by index
                                // 7. The usual free-trough and free-trough-field checks apply as
                                // well.
                                Index = 5
                            },
                            new MaxRoundIndexPrecondition
                            {
                                Index = 7
                            },
                            new FreeFutterTrogPrecondition(),
                            new FreeFutterTrogFieldPrecondition()
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building with ScoreValue set explicitly to 0 and no capacity, costing 3
        /// wood and 1 reed. Placing it grants one sheep, one cow and one horse.
        /// </summary>
        private static Building CreateHeuschober()
        {
            return new Building
            {
                BuildingType = BuildingType.Heuschober,
                ScoreValue = 0,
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
                            RessourceType = RessourceType.Wood,
                            Amount = 3
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 1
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
                            BuildingType = BuildingType.Heuschober,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    // All three animals come from one PlayerEarnAnimalAction
                                    // dictionary, one of each. Pig is not included.
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Sheep] = 1,
                                        [AnimalType.Cow] = 1,
                                        [AnimalType.Horse] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 1, costing 2 wood and 1 reed. In the first
        /// before-reproduction step it offers building a Stall for 3 stone and 1 reed.
        /// </summary>
        private static Building CreateHeimwerkstatt()
        {
            var h = new Building
            {
                BuildingType = BuildingType.Heimwerkstatt,
                ScoreValue = 1,
                BeforeReproduction1Actions =
                {
                    new OptionalAction
                    {
                        // The gates require a Stall or Stallung still available, 3 stone, 1 reed
                        // and a buildable farm field. These match the regular cost and field rule
                        // in CreateStall.
                        LocaCode = "Optional_Heimwerkstatt",
                        Preconditions =
                        {
                            new StallStallungLeftPrecondition(),
                            new MinRessourcePrecondition
                            {
                                RessourceType = RessourceType.Stone,
                                Amount = 3
                            },
                            new MinRessourcePrecondition
                            {
                                RessourceType = RessourceType.Reed,
                                Amount = 1
                            },
                            new BuildableFarmfieldPrecondition
                            {
                                Amount = 1
                            }
                        },
                        FollowUpActions =
                        {
                            new PayRessourceAction
                            {
                                // Unlike the Baubetrieb route (2 stone), this path charges the
                                // full Stall price of 3 stone and 1 reed.
                                PayDictionary =
                                {
                                    [RessourceType.Stone] = 3,
                                    [RessourceType.Reed] = 1
                                },
                                FollowUpActions =
                                {
                                    new PlaceBuildingAction
                                    {
                                        BuildingType = BuildingType.Stall
                                    }
                                }
                            }
                        }
                    }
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
                            RessourceType = RessourceType.Wood,
                            Amount = 2
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 1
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
                            BuildingType = BuildingType.Heimwerkstatt
                        }
                    }
                }
            };
            return h;
        }

        /// <summary>
        /// Configures the building with room for two animals of any type, costing 3 wood. It uses
        /// the same per-neighbour score of 2 as KleinerAnbau.
        /// </summary>
        private static Building CreateGrosserAnbau()
        {
            var g = new Building
            {
                BuildingType = BuildingType.GrosserAnbau,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                }
            };

            // ScorePerNeighbour 2 with BaseScore 0, so the score depends only on neighbouring
            // built fields.
            g.ScoreActions.Add(new BuildingEarnScorePerNeighbourFieldWithBuildingAction
            {
                ScorePerNeighbour = 2,
                BuildingType = BuildingType.GrosserAnbau,
                BaseScore = 0
            });

            g.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Wood] = 3
                },
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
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
                        BuildingType = BuildingType.GrosserAnbau
                    }
                }
            };

            return g;
        }

        /// <summary>
        /// Configures the building worth 3 with room for two horses, costing 1 wood, 1 reed and 3
        /// stone. Placing it adds horse capacity to unused neighbouring fields in all four
        /// directions.
        /// </summary>
        private static Building CreateGestuet()
        {
            var g = new Building
            {
                BuildingType = BuildingType.Gestuet,
                ScoreValue = 3,
                AnimalCapacities =
                {
                    [AnimalType.Horse] = 2
                }
            };

            g.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Wood] = 1,
                    [RessourceType.Reed] = 1,
                    [RessourceType.Stone] = 3
                },
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
                        Amount = 1,
                        RessourceType = RessourceType.Wood
                    },
                    new MinRessourcePrecondition
                    {
                        Amount = 1,
                        RessourceType = RessourceType.Reed
                    },
                    new MinRessourcePrecondition
                    {
                        Amount = 3,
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
                        BuildingType = BuildingType.Gestuet,
                        FollowUpActions = {
                            new AddAnimalCapacitiesToUnusedFieldsAction
                            {
                                 // A new dictionary is assigned here, while the row-based calls in
                                 // other factories add to an existing one. Each of the four
                                 // directions gets its own inner dictionary with 2 horses.
                                 AddCapacitiesToUnusedNeighbours = new Dictionary<BorderDirection, Dictionary<AnimalType, int>>
                                 {
                                     [BorderDirection.Left] = new Dictionary<AnimalType, int>
                                     {
                                         [AnimalType.Horse] = 2
                                     },
                                     [BorderDirection.Right] = new Dictionary<AnimalType, int>
                                     {
                                         [AnimalType.Horse] = 2
                                     },
                                     [BorderDirection.Top] = new Dictionary<AnimalType, int>
                                     {
                                         [AnimalType.Horse] = 2
                                     },
                                     [BorderDirection.Bottom] = new Dictionary<AnimalType, int>
                                     {
                                         [AnimalType.Horse] = 2
                                     }
                                 }
                            }
                        }
                    }
                }
            };

            return g;
        }

        /// <summary>
        /// Configures a building with no capacity and no ScoreValue, costing 1 wood and 1 reed. Its
        /// score is set to 3 only when at least 5 troughs are present, and placing it puts down one
        /// free trough.
        /// </summary>
        private static Building CreateFutterlager()
        {
            var building = new Building
            {
                BuildingType = BuildingType.Futterlager
            };

            // BuildingSetScoreAction with Score 3 carries MinFutterTrogPrecondition with Amount 5.
            // The number 5 is the only threshold that controls this score.
            building.ScoreActions.Add(new BuildingSetScoreAction
            {
                Score = 3,
                BuildingType = BuildingType.Futterlager,
                Preconditions =
                {
                    new MinFutterTrogPrecondition
                    {
                        Amount = 5
                    }
                }
            });

            building.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Wood] = 1,
                    [RessourceType.Reed] = 1
                },
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Wood,
                        Amount = 1
                    },
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Reed,
                        Amount = 1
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
                        BuildingType = BuildingType.Futterlager,
                        FollowUpActions =
                        {
                            new PlaceFutterTrogAction
                            {
                                // Only FreeFutterTrogFieldPrecondition guards this placement. The
                                // FreeFutterTrogPrecondition used by Tischlerei and Hofbrunnen is
                                // not listed here.
                                FreeAmount = 1,
                                PayDictionary = new Dictionary<RessourceType, int>(),
                                Preconditions =
                                {
                                    new FreeFutterTrogFieldPrecondition()
                                }
                            }
                        }
                    }
                }
            };

            return building;
        }

        /// <summary>
        /// Configures a building with an explicit ScoreValue of 0 and no resource cost. It needs
        /// two of each of the four animal types and grants one of each after placement.
        /// </summary>
        private static Building CreateFutterruebenfeld()
        {
            return new Building
            {
                BuildingType = BuildingType.Futterruebenfeld,
                ScoreValue = 0,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary = new Dictionary<RessourceType, int>(),
                    Preconditions =
                    {
                        new BuildableFarmfieldPrecondition
                        {
                            // The preconditions are a buildable farm field and the four animal
                            // minimums. There is no resource check, because the assigned
                            // PayDictionary is empty.
                            Amount = 1
                        },
                        new MinAnimalAmountPrecondition
                        {
                            Animals =
                            {
                                [AnimalType.Sheep] = 2,
                                [AnimalType.Cow] = 2,
                                [AnimalType.Horse] = 2,
                                [AnimalType.Pig] = 2
                            }
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            BuildingType = BuildingType.Futterruebenfeld,
                            FollowUpActions =
                            {
                                new PlayerEarnAnimalAction
                                {
                                    // The granted set of one each of sheep, cow, horse and pig
                                    // covers the same four types as the precondition.
                                    EarnedAnimals =
                                    {
                                        [AnimalType.Sheep] = 1,
                                        [AnimalType.Cow] = 1,
                                        [AnimalType.Horse] = 1,
                                        [AnimalType.Pig] = 1
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 1 with an empty cost. It has no buildable-farm-field check
        /// and instead requires six unused farm fields. Placing it grants one reed.
        /// </summary>
        private static Building CreateEntenteich()
        {
            return new Building
            {
                BuildingType = BuildingType.Ententeich,
                ScoreValue = 1,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary = new Dictionary<RessourceType, int>(),
                    Preconditions =
                    {
                        new UnusedFarmfieldPrecondition
                        {
                            // UnusedFarmfieldPrecondition with Amount 6 is the only precondition.
                            // This is the single build in this class that skips
                            // BuildableFarmfieldPrecondition.
                            Amount = 6
                        }
                    },
                    FollowUpActions =
                    {
                        new PlaceBuildingAction
                        {
                            BuildingType = BuildingType.Ententeich,
                            FollowUpActions =
                            {
                                new PlayerEarnRessourceAction
                                {
                                    Ressources =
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
        /// Configures the building with room for four animals of any type and an explicit
        /// ScoreValue of 0. It is built by upgrading a Wohnhuette rather than by a plain placement.
        /// Two score actions set 4 or 0 points depending on held wood.
        /// </summary>
        private static Building CreateBlockhuette()
        {
            var b = new Building
            {
                BuildingType = BuildingType.Blockhuette,
                ScoreValue = 0,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 4
                }
            };

            // Score 4 is set under a minimum of 4 wood.
            b.ScoreActions.Add(new BuildingSetScoreAction
            {
                Score = 4,
                BuildingType = BuildingType.Blockhuette,
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Wood,
                        Amount = 4
                    }
                }
            });

            // Score 0 is set under a maximum of 3 wood. For whole wood counts the two gates split
            // at 3 and 4, so each count meets exactly one of them.
            b.ScoreActions.Add(new BuildingSetScoreAction
            {
                Score = 0,
                BuildingType = BuildingType.Blockhuette,
                Preconditions =
                {
                    new MaxRessourcePrecondition
                    {
                        RessourceType = RessourceType.Wood,
                        Amount = 3
                    }
                }
            });

            // BuiltWohnhuettePrecondition is checked together with 2 wood, 1 reed and a buildable
            // farm field. Fachwerkhaus uses the same combination with a larger cost.
            b.BuildAction = new PayRessourceAction
            {
                PayDictionary =
                {
                    [RessourceType.Wood] = 2,
                    [RessourceType.Reed] = 1
                },
                Preconditions =
                {
                    new BuiltWohnhuettePrecondition(),
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Wood,
                        Amount = 2
                    },
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Reed,
                        Amount = 1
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
                        // The follow-up is UpgradeWohnhuetteAction instead of PlaceBuildingAction,
                        // so this build goes through the upgrade path with BuildingType
                        // Blockhuette.
                        BuildingType = BuildingType.Blockhuette
                    }
                }
            };

            return b;
        }

        /// <summary>
        /// Configures a building with ScoreValue 0 and no capacity, costing 2 stone. Placing it
        /// sets the minimum animal count for reproduction to 1.
        /// </summary>
        private static Building CreateBesamungsstation()
        {
            return new Building
            {
                BuildingType = BuildingType.Besamungsstation,
                ScoreValue = 0,
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 2
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 2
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
                            // SetMinAnimalToReproduceAction takes Value 1 as its only parameter,
                            // and it sits under the placement.
                            BuildingType = BuildingType.Besamungsstation,
                            FollowUpActions =
                            {
                                new SetMinAnimalToReproduceAction {Value = 1}
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures the building worth 1, costing 1 wood and 1 stone. Its placement grants an
        /// extra optional action that moves a stall or trough.
        /// </summary>
        private static Building CreateBauschreinerei()
        {
            // A new empty dictionary is assigned to AnimalCapacities, replacing the one Building
            // holds, so this building lists no animal capacity.
            var b = new Building
            {
                AnimalCapacities = new Dictionary<AnimalType, int>(),
                BuildingType = BuildingType.Bauschreinerei,
                ScoreValue = 1,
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
                            RessourceType = RessourceType.Wood,
                            Amount = 1
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 1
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
                            BuildingType = BuildingType.Bauschreinerei,
                            FollowUpActions =
                            {
                                new AddPlayerActionAction
                                {
                                    // Like Baubetrieb and Kehlhof, this wraps the OptionalAction
                                    // in AddPlayerActionAction. It is gated only on
                                    // StallOrThroughPrecondition and has a single follow-up,
                                    // MoveStallOrThroughAction.
                                    NewAction = new OptionalAction
                                    {
                                        LocaCode = "Optional_Bauschreinerei",
                                        Preconditions =
                                        {
                                            new StallOrThroughPrecondition()
                                        },
                                        FollowUpActions =
                                        {
                                            new MoveStallOrThroughAction()
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            return b;
        }

        /// <summary>
        /// Configures the building worth 1 with room for one each of sheep, cow, pig and horse,
        /// costing 2 wood and 1 reed. Two before-reproduction hooks empty its animals and then set
        /// the same four capacities again.
        /// </summary>
        private static Building CreateAufzuchtstation()
        {
            var a = new Building
            {
                BuildingType = BuildingType.Aufzuchtstation,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Sheep] = 1,
                    [AnimalType.Cow] = 1,
                    [AnimalType.Pig] = 1,
                    [AnimalType.Horse] = 1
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
                            RessourceType = RessourceType.Wood,
                            Amount = 2
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 1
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
                            BuildingType = BuildingType.Aufzuchtstation
                        }
                    }
                },
                BeforeReproduction1Actions =
                {
                    new EmptyAnimalsAction {BuildingType = BuildingType.Aufzuchtstation}
                },
                BeforeReproduction2Actions =
                {
                    new SetAnimalCapacityAction
                    {
                        // These four capacities repeat the initial AnimalCapacities. If one set
                        // changes without the other, the building holds different amounts after
                        // this hook than when first built. EmptyAnimalsAction runs in the first
                        // before-reproduction list and this action in the second.
                        AnimalCapacities =
                        {
                            [AnimalType.Sheep] = 1,
                            [AnimalType.Pig] = 1,
                            [AnimalType.Cow] = 1,
                            [AnimalType.Horse] = 1
                        },
                        BuildingType = BuildingType.Aufzuchtstation
                    }
                }
            };

            return a;
        }

        /// <summary>
        /// Configures the base building worth 1 with room for three animals of any type, costing 3
        /// stone and 1 reed. Baubetrieb and Heimwerkstatt also place this type through their own,
        /// separately priced routes.
        /// </summary>
        private static Building CreateStall()
        {
            var s = new Building
            {
                BuildingType = BuildingType.Stall,
                ScoreValue = 1,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 3
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Stone] = 3,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new MinRessourcePrecondition
                        {
                            // The regular Stall cost of 3 stone and 1 reed is checked here. The
                            // Heimwerkstatt route matches it, while Baubetrieb charges 2 stone.
                            RessourceType = RessourceType.Stone,
                            Amount = 3
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 1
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
                            BuildingType = BuildingType.Stall
                        }
                    }
                }
            };

            return s;
        }

        /// <summary>
        /// Configures the base building worth 4 with room for five animals of any type. It is built
        /// by upgrading a Stall for 5 of the combined WoodOrStone resource and needs no buildable
        /// farm field.
        /// </summary>
        private static Building CreateStallung()
        {
            return new Building
            {
                BuildingType = BuildingType.Stallung,
                ScoreValue = 4,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 5
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.WoodOrStone] = 5
                    },
                    Preconditions =
                    {
                        new BuiltStallPrecondition(),
                        new MinRessourcePrecondition
                        {
                            Amount = 5,
                            RessourceType = RessourceType.WoodOrStone
                        }
                    },
                    FollowUpActions =
                    {
                        new UpgradeStallAction
                        {
                            // UpgradeStallAction with BuildingType Stallung is the only follow-up.
                            // BuiltStallPrecondition above requires that a Stall exists to
                            // upgrade.
                            BuildingType = BuildingType.Stallung
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Configures a base building with room for one animal of any type, costing 2 wood and 1
        /// stone. An on-place action grants one animal chosen from all four types.
        /// </summary>
        private static Building CreateSchutzhuette()
        {
            var s = new Building
            {
                BuildingType = BuildingType.Schutzhuette,
                AnimalCapacities = {[AnimalType.Any] = 1}
            };

            // The reward is held in OnPlaceActions rather than as a follow-up of the
            // PlaceBuildingAction. It belongs to the building itself, not to this build tree.
            s.OnPlaceActions.Add(new PlayerEarnChosenAnimalAction
            {
                Amount = 1,
                AnimalTypes = new List<AnimalType>
                {
                    AnimalType.Horse,
                    AnimalType.Cow,
                    AnimalType.Pig,
                    AnimalType.Sheep
                }
            });

            s.BuildAction = new PayRessourceAction
            {
                PayDictionary = {[RessourceType.Wood] = 2, [RessourceType.Stone] = 1},
                Preconditions =
                {
                    new MinRessourcePrecondition
                    {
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
                        BuildingType = BuildingType.Schutzhuette
                    }
                }
            };

            return s;
        }

        /// <summary>
        /// Configures the base building worth 2 with room for five animals of any type. It upgrades
        /// a Stall for 3 WoodOrStone and grants a horse or cow when placed.
        /// </summary>
        private static Building CreateLiegestallung()
        {
            var l = new Building
            {
                BuildingType = BuildingType.Liegestallung,
                ScoreValue = 2,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 5
                }
            };

            // Only horse and cow are offered here, compared with four types in Schutzhuette.
            l.OnPlaceActions.Add(new PlayerEarnChosenAnimalAction
            {
                Amount = 1,
                AnimalTypes = new List<AnimalType>
                {
                    AnimalType.Horse,
                    AnimalType.Cow
                }
            });

            // BuildAction is an UpgradeStallAction itself, with its own PayDictionary, rather than
            // a PayRessourceAction wrapping one as in Stallung. Cost and upgrade are therefore one
            // object here.
            l.BuildAction = new UpgradeStallAction
            {
                BuildingType = BuildingType.Liegestallung,
                PayDictionary =
                {
                    [RessourceType.WoodOrStone] = 3
                },
                Preconditions =
                {
                    new BuiltStallPrecondition(),
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.WoodOrStone,
                        Amount = 3
                    }
                }
            };

            return l;
        }

        /// <summary>
        /// Configures a base building with no capacity and no ScoreValue, costing 2 wood and 1
        /// reed. It scores 0.5 per resource of wood, stone or reed.
        /// </summary>
        private static Building CreateLagerstaette()
        {
            var l = new Building
            {
                BuildingType = BuildingType.Lagerstaette
            };

            // ScorePerRessource is the float 0.5, the only fractional score value in this class.
            // The listed types leave out the WoodOrStone value used by the stall upgrades.
            l.ScoreActions.Add(new BuildingEarnScorePerRessourceAction
            {
                ScorePerRessource = 0.5f,
                RessourceTypes = new List<RessourceType>
                    {
                        RessourceType.Wood, RessourceType.Stone, RessourceType.Reed
                    },
                BuildingType = BuildingType.Lagerstaette
            });

            l.BuildAction = new PayRessourceAction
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
                        RessourceType = RessourceType.Wood,
                        Amount = 2
                    },
                    new MinRessourcePrecondition
                    {
                        RessourceType = RessourceType.Reed,
                        Amount = 1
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
                        BuildingType = BuildingType.Lagerstaette
                    }
                }
            };

            return l;
        }

        /// <summary>
        /// Configures the base building worth 5 with room for two animals of any type, costing 3
        /// wood, 2 stone and 1 reed. Like Blockhuette, it is built by upgrading an existing
        /// Wohnhuette.
        /// </summary>
        private static Building CreateFachwerkhaus()
        {
            var f = new Building
            {
                BuildingType = BuildingType.Fachwerkhaus,
                ScoreValue = 5,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 2
                },
                BuildAction = new PayRessourceAction
                {
                    PayDictionary =
                    {
                        [RessourceType.Wood] = 3,
                        [RessourceType.Stone] = 2,
                        [RessourceType.Reed] = 1
                    },
                    Preconditions =
                    {
                        new BuiltWohnhuettePrecondition(),
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Wood,
                            Amount = 3
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Stone,
                            Amount = 2
                        },
                        new MinRessourcePrecondition
                        {
                            RessourceType = RessourceType.Reed,
                            Amount = 1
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
                            // UpgradeWohnhuetteAction takes the place of PlaceBuildingAction, so
                            // this build depends on BuiltWohnhuettePrecondition being met.
                            BuildingType = BuildingType.Fachwerkhaus
                        }
                    }
                }
            };

            return f;
        }

        /// <summary>
        /// Configures the base building with room for one animal of any type and no BuildAction or
        /// ScoreValue. Blockhuette and Fachwerkhaus require it through BuiltWohnhuettePrecondition.
        /// </summary>
        private static Building CreateWohnhuette()
        {
            var w = new Building
            {
                BuildingType = BuildingType.Wohnhuette,
                AnimalCapacities =
                {
                    [AnimalType.Any] = 1
                }
            };

            return w;
        }
    }
}
