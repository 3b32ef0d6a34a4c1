// Stand-in for the Unity player's scene files: for each scene name the game loads, a builder that makes the scene's root objects
// with the game's own scripts on them, under the names the code looks up. The roots are placeholders (GameObject.isPlaceholder):
// the engine stand-in wires each script's unset inspector fields to blank children named after the fields.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandInHost
{
    public static class Scenes
    {
        public static void Register()
        {
            s_Known.Clear();
            // First scene: the objects that live for the whole run (Game is kept across loads) and the version/patch gate.
            StandInPlayer.RegisterScene("Loading", () =>
            {
                GameObject game = Root("Game", typeof(GameSetting), typeof(Game), typeof(GameServerNetProcess), typeof(GameTimerManager),
                    typeof(ProtocolMessage), typeof(UserGride), typeof(Tips), typeof(ResourceIdentify));
                Hide(game.GetComponent<ResourceIdentify>().notice, game.GetComponent<ResourceIdentify>().updateObj);
                UIScreen();
            });
            // Account, login and server choice.
            StandInPlayer.RegisterScene("Landing", () =>
            {
                Landing landing = UIScreen(typeof(Landing)).GetComponent<Landing>();
                Hide(landing.EnterAnchor, landing.LandAnchor, landing.SignAnchor, landing.ServerEnterAnchor, landing.ServerList,
                    landing.Enter2Anchor, landing.ForgetPwdAnchor, landing.loadingLabel.gameObject);
            });
            // The hop between two scenes.
            StandInPlayer.RegisterScene("LoadingScene", () => UIScreen(typeof(LoadingScene)));
            // The main city: its UI on the UI camera, and the 3D camera the city is seen through.
            StandInPlayer.RegisterScene("MainScene2", () =>
            {
                GameObject ui = UIScreen(typeof(MainScene));
                // The city's panels start closed; its bars (top, left, bottom-right, right) are shown. The panels the scene holds are
                // these; the others the code clones from their prefab (Art/UI/...) when the field is empty, so they start empty.
                string[] inScene = { "armyUpgradeAnchor", "battleMacketAnchor", "campAnchor", "fightAnchor", "getAwardAnchor", "otherLineUpAnchor", "reasearchAnchor" };
                foreach (var f in typeof(MainScene).GetFields())
                    if (f.FieldType == typeof(GameObject) && (f.Name.EndsWith("Anchor", StringComparison.OrdinalIgnoreCase) || f.Name.EndsWith("Achor") || f.Name == "sceneKeyan" || f.Name == "sceneBase")
                        && Array.IndexOf(new[] { "topAnchor", "leftAnchor", "brAnchor", "rAnchor" }, f.Name) < 0)
                    {
                        var panel = (GameObject)f.GetValue(ui.GetComponent<MainScene>());
                        if (Array.IndexOf(inScene, f.Name) >= 0) Hide(panel);
                        else { UnityEngine.Object.DestroyImmediate(panel); f.SetValue(ui.GetComponent<MainScene>(), null); }
                    }
                // The reward popup's 36 reused slots (RecvAward.itemList).
                RecvAward award = ui.GetComponent<MainScene>().getAwardAnchor.GetComponent<RecvAward>();
                for (int i = 0; i < 36; i++) award.itemList.Add(Child(award.gameObject, "item" + i, typeof(SellItem)));
                // The level screen's three chapter chests ("D1".."D3", Level.ObtainDim) with their claimed mark, star need and glow.
                Level level = ui.GetComponent<MainScene>().fightAnchor.GetComponent<Level>();
                level.obtainDimObj1.name = "D1"; level.obtainDimObj2.name = "D2"; level.obtainDimObj3.name = "D3";
                Hide(level.saoDangAnchor, level.saoDangCompleteAnchor, level.buyFightTimeAnthor, level.resetLevelContainer, level.resetLevelBTNOBJ);
                for (int i = 1; i <= 3; i++)
                {
                    level.obtainDimLabelObjList.Add(Child(level.gameObject, "Claimed" + i));
                    level.needStarObjList.Add(Child(level.gameObject, "NeedStar" + i));
                    level.effectList.Add(Child(level.gameObject, "Effect" + i));
                }
                foreach (string name in new[] { "Start", "End", "Start 1", "End 1" }) Child(ui, name);
                Parts(Child(ui, "GuidePanel").transform, "GuideSprite", "GuideAnchor/Text", "GuideAnchor/Sprite");
                GameObject city = Root("Main Camera", typeof(Camera));
                city.tag = "MainCamera";
                ui.GetComponent<MainScene>().mainCamera = city;   // the camera the city's panels turn off and on
                Root("ArmyBornPositon");   // where the barracks show the chosen unit's model
                UnitScreens(ui);
            });

            // The battles (Game.nextSceneName, then "LoadingScene"): the battle HUD, the level with its managers and the mode's
            // own script, the groups the armies are built under, the camera. A campaign level's scene is named by the server
            // (the level's map file), so any other name the game asks for is taken as a campaign level.
            Battle("tiebizhan", FightLevel.LevelType.PVEPATA, 1, typeof(DiDangQianXian), typeof(AutoFightManager));
            Battle("battle_duizhan", FightLevel.LevelType.STADIUM, 1, typeof(Stadium), typeof(DuoQi), typeof(AutoFightManager));
            Battle("duoqi01", FightLevel.LevelType.PVP, 2, typeof(PVPChallenge1v1));
            Battle("PVP_dazuozhan", FightLevel.LevelType.PVP, 2);   // its PVPBeachHead is on UICamera, where its buy box sends "Buy"
            Battle("battle_yunshu02", FightLevel.LevelType.YUNSHU, 1, typeof(TransformFight), typeof(AutoFightManager));
            Battle("jingong24", FightLevel.LevelType.CROWDCOOPERATION, 1, typeof(CrowdCooperationFight), typeof(AutoFightManager));
            Battle("qiangdian", FightLevel.LevelType.ZHOUCHANG, 1, typeof(AutoFightManager));
            Battle("NewPlayerSection", FightLevel.LevelType.NEWPLAYER, 1, typeof(NewPlayerSectionUI));
            StandInPlayer.RegisterScene("NewBigMap", () => UIScreen(typeof(NewBigMapGuide)));
            StandInPlayer.RegisterScene("juntuan", () =>
            {
                UIScreen(typeof(GroupFightSceneUI));
                Root("GroupFight", typeof(GroupFightScene), typeof(GroupFightBulletManager));
                Root("TankTitleAnchor"); Root("GroupTitleAnchor");
                Root("Main Camera", typeof(Camera), typeof(FightCamera)).tag = "MainCamera";
                GameObject ground = Root("Terrain", typeof(BoxCollider));   // the map's ground, under the cities and points (x 100..400, z 200..400)
                ground.layer = LayerMask.NameToLayer("Terrain");
                ground.GetComponent<BoxCollider>().size = new Vector3(400, 1, 300);
                ground.transform.position = new Vector3(250, -0.5f, 300);
            });
            foreach (string name in new[] { "Loading", "Landing", "LoadingScene", "MainScene2", "NewBigMap", "juntuan" }) s_Known.Add(name);
            StandInPlayer.BetweenFrames += RegisterCampaignLevel;
        }

        static readonly HashSet<string> s_Known = new HashSet<string>();

        static void RegisterCampaignLevel()
        {
            Game game = Game.GetInstance();
            string name = game != null ? game.nextSceneName : null;
            if (!string.IsNullOrEmpty(name) && !s_Known.Contains(name)) Battle(name, FightLevel.LevelType.PVE, 1, typeof(AutoFightManager));
        }

        static void Battle(string scene, FightLevel.LevelType type, int fightMode, params Type[] modeScripts)
        {
            s_Known.Add(scene);
            StandInPlayer.RegisterScene(scene, () =>
            {
                StandInPlayer.ViewVariant = fightMode == 2 ? "PVP" : type == FightLevel.LevelType.STADIUM ? "Arena" : "PVE";   // the units' views: the PVP battles' scripts, the arena's or the others'
                foreach (string name in new[] { "ActorGroup", "EmenyGroup", "FriendGroup", "TaskManager" }) Root(name);
                if (scene == "PVP_dazuozhan") foreach (string name in new[] { "BornPoint1", "BornPoint2", "BornPoint3", "BornPoint4" }) Root(name);
                GameObject camera = Root("Main Camera", typeof(Camera), typeof(FightCamera));
                camera.tag = "MainCamera";
                GameObject level = Root("FightLevel", typeof(FightLevel));   // it starts first: the level's monsters are in before FightUI builds the level
                FightUI ui = UIScreen(typeof(FightUI), typeof(MiniMap)).GetComponent<FightUI>();
                ui.fightMode = fightMode;
                ui.fightInfoFileName = ui.sceneModelName = scene;
                ui.fightCamera = camera.GetComponent<FightCamera>();
                UnityEngine.Object.DestroyImmediate(ui.UIhoverObject);   // set while a finger is on the HUD, empty otherwise
                ui.UIhoverObject = null;
                Hide(ui.fightWin, ui.fightFall, ui.uiControlPanel);   // the result panels wait for the result; the blocking panel for a countdown or plot
                foreach (Type t in new[] { typeof(ActorManager), typeof(EmenyManager), typeof(FriendActorManager),
                    typeof(BulletManager), typeof(HurtCalculate), typeof(SkillSystem), typeof(BornUnitManager) }) level.AddComponent(t);
                level.GetComponent<FightLevel>().levelType = type;
                foreach (Type t in modeScripts) level.AddComponent(t);
                // the ground units stand on (Common.GetTerrainSurfacePoint)
                {
                    GameObject ground = Root("Terrain", typeof(BoxCollider));
                    ground.layer = LayerMask.NameToLayer("Terrain");
                    ground.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
                    ground.transform.position = new Vector3(0, -0.5f, 0);
                }
                if (type == FightLevel.LevelType.YUNSHU)   // the three trucks (with their bar anchors, bodies and hp) and the goal they drive to; a spawner beside the route
                {
                    GameObject goal = Root("TransportGoal");
                    goal.transform.position = new Vector3(0, 0, 15);
                    for (int i = 1; i <= 3; i++)
                    {
                        GameObject truck = Root("Truck" + i, typeof(SphereCollider), typeof(Rigidbody));
                        truck.transform.position = new Vector3(i * 3 - 6, 0, 0);
                        truck.layer = LayerMask.NameToLayer("Tank");
                        truck.tag = "Friend";
                        Child(truck, "BloodbarPos");
                        ArmyData data = truck.AddComponent<ArmyData>();
                        data.armyType = 2;
                        data.SetTransportAbility(i, 2000, Common.Encrypt("0", Game.GetInstance().key, Game.GetInstance().IV));
                        data.currentHP = data.hp;
                        Transport t = truck.AddComponent<Transport>();
                        t.pathPoints.Add(goal.transform);
                        level.GetComponent<TransformFight>().truckList.Add(t);
                        truck.isPlaceholder = false;   // a truck, no fighting unit: it carries only these scripts
                    }
                    GameObject spawner = Child(level, "BornUnit", typeof(BornUnit));
                    spawner.transform.position = new Vector3(10, 0, 8);
                    spawner.GetComponent<BornUnit>().SetBornTimes(1);
                    spawner.GetComponent<BornUnit>().SetIDList(0, new List<int> { 90001, 90002 });
                    level.GetComponent<TransformFight>().bornUnitList.Add(spawner);
                }
                if (type == FightLevel.LevelType.CROWDCOOPERATION)   // where the friend's team comes in, the friend's post and a spawner of the level's monsters by difficulty
                {
                    CrowdCooperationFight rescue = level.GetComponent<CrowdCooperationFight>();
                    rescue.friendArmyBornPosList.Add(Child(level, "FriendArmyBornPos").transform);   // the friend's team by his post, behind the player's
                    rescue.friendArmyBornPosList[0].position = new Vector3(0, 0, -6);
                    (rescue.caption = Child(level, "Caption").transform).position = new Vector3(0, 0, -6);
                    BornUnit[] spawners = new BornUnit[3];
                    for (int i = 0; i < 3; i++)
                    {
                        spawners[i] = Child(level, "BornUnit" + (i + 1), typeof(BornUnit)).GetComponent<BornUnit>();
                        spawners[i].transform.position = new Vector3(0, 0, 20);
                        spawners[i].SetBornTimes(1);
                        spawners[i].SetIDList(0, new List<int> { 90001, 90002 });
                    }
                    rescue.bornUnit1 = spawners[0]; rescue.bornUnit2 = spawners[1]; rescue.bornUnit3 = spawners[2];
                }
                if (type == FightLevel.LevelType.PVEPATA)   // the commander (its bar anchor), the result panels, the four spawners and five deploy points
                {
                    DiDangQianXian tower = level.GetComponent<DiDangQianXian>();
                    Child(tower.caption, "BloodbarPos");
                    tower.fightWin = ui.fightWin.transform; tower.fightFall = ui.fightFall.transform;
                    ui.fightFall.GetComponent<FightFall>();   // the defeat panel carries its script (its close button ends the fight), as the campaign's
                    tower.bornUnitList = new BornUnit[4];
                    for (int i = 0; i < 4; i++) (tower.bornUnitList[i] = Child(level, "BornUnit" + i, typeof(BornUnit)).GetComponent<BornUnit>()).transform.position = new Vector3(i * 2 - 3, 0, 20);
                    for (int i = 0; i < 5; i++) tower.bornPoints.Add(Child(level, "BornPoint" + i).transform);
                    for (int i = 0; i < 5; i++) tower.bornPoints[i].position = new Vector3(i * 3 - 6, 0, 4);
                    // (the deploy points in the spawners' reach); the commander the wave comes for, behind them: a body its fire can hit (layer StaticEmeny); the post around it
                    tower.caption.transform.position = new Vector3(0, 0, -8);
                    tower.caption.AddComponent<SphereCollider>();
                    tower.caption.AddComponent<Rigidbody>();
                    tower.caption.layer = LayerMask.NameToLayer("StaticEmeny");
                    StrongPoint post = Child(level, "StrongPoint", typeof(StrongPoint)).GetComponent<StrongPoint>();
                    post.transform.position = tower.caption.transform.position;
                    post.fieldShaodw = Child(post.gameObject, "Shadow").transform;
                    (post.colliderRadius = post.gameObject.AddComponent<SphereCollider>()).isTrigger = true;
                    level.GetComponent<FightLevel>().AddStrongPoint(post);
                }
                if (scene == "PVP_dazuozhan") ui.gameObject.AddComponent<PVPBeachHead>();
                if (scene == "battle_duizhan" || scene == "duoqi01" || scene == "PVP_dazuozhan") PVPPoints(level, scene);
            });
        }

        // The PVP scenes' points (blank): the arena's spawn points and three flags; the 1v1's two sides' five spawn points and three
        // flags; the beach head's flag; the held-flag icons. The real-time scenes carry PVPSystem on the level; their result panels wait for the result.
        static void PVPPoints(GameObject level, string scene)
        {
            List<Transform> Points(string name, int count)
            {
                var list = new List<Transform>();
                for (int i = 1; i <= count; i++) list.Add(Child(level, name + i).transform);
                return list;
            }
            List<StrongPoint> Flags(List<Transform> points)
            {
                var list = new List<StrongPoint>();
                for (int i = 0; i < points.Count; i++)
                {
                    StrongPoint p = points[i].gameObject.AddComponent<StrongPoint>();
                    p.StrongPointID = p.pvpStrongPointID = i + 1;
                    p.isPVP = scene != "battle_duizhan";
                    list.Add(p);
                }
                return list;
            }
            if (scene == "battle_duizhan")
            {
                Stadium stadium = level.GetComponent<Stadium>();
                stadium.actorBornPoslist = Points("ActorBorn", 5);
                stadium.enemyBornPosList = Points("EnemyBorn", 5);
                // The ground plan: the player's side in the south, the rival's in the north, the three flags between them, each
                // with its trigger sphere (StrongPoint.colliderRadius).
                List<StrongPoint> flags = Flags(level.GetComponent<DuoQi>().flagsList = Points("Flag", 3));
                for (int i = 0; i < 5; i++)
                {
                    stadium.actorBornPoslist[i].position = new Vector3(i * 4 - 8, 0, -20);
                    stadium.enemyBornPosList[i].position = new Vector3(i * 4 - 8, 0, 20);
                }
                for (int i = 0; i < 3; i++)
                {
                    flags[i].transform.position = new Vector3(i * 12 - 12, 0, 0);
                    (flags[i].colliderRadius = flags[i].gameObject.AddComponent<SphereCollider>()).isTrigger = true;
                }
                Slots(level.GetComponent<DuoQi>(), 3, "actorFlagSprites", "emenyFlagSprites");
                Hide(level.GetComponent<DuoQi>().actorFlagSprites.ToArray());
                Hide(level.GetComponent<DuoQi>().emenyFlagSprites.ToArray());
                return;
            }
            level.AddComponent<PVPSystem>();
            if (scene == "duoqi01")
            {
                PVPChallenge1v1 pvp = level.GetComponent<PVPChallenge1v1>();
                pvp.subBornPoints1 = Points("BornA", 5);
                pvp.subBornPoints2 = Points("BornB", 5);
                pvp.flagsStrongPointList = Flags(pvp.flagList = Points("Flag", 3));
                // The ground plan: the first player's side in the south, the second's in the north (out of a tank's sight), the three flags between.
                for (int i = 0; i < 5; i++)
                {
                    pvp.subBornPoints1[i].position = new Vector3(i * 4 - 8, 0, -25);
                    pvp.subBornPoints2[i].position = new Vector3(i * 4 - 8, 0, 25);
                }
                for (int i = 0; i < 3; i++)
                {
                    pvp.flagList[i].position = new Vector3(i * 12 - 12, 0, 0);
                    (pvp.flagsStrongPointList[i].colliderRadius = pvp.flagsStrongPointList[i].gameObject.AddComponent<SphereCollider>()).isTrigger = true;
                }
                Slots(pvp, 3, "actorFlagSprites", "emenyFlagSprites");
                Hide(pvp.fightWin.gameObject, pvp.fightFall.gameObject, pvp.tiantiFightWinPanel, pvp.rankLevelUpgradePanel, pvp.resetDataPanelControl);
                Slots(pvp.tiantiFightWinPanel.GetComponent<TianTiFightWin>(), 3, "fightAwardItemSpriteList", "fightAwardItemNumberList");   // the ladder result's rewards
                return;
            }
            PVPBeachHead beach = UnityEngine.Object.FindObjectOfType<PVPBeachHead>();
            beach.flagsStrongPointList = Flags(beach.flagList = Points("Flag", 1));
            // The flag in the south, the players' deploy points by it (the computer's waves come from the north).
            beach.flagList[0].position = new Vector3(0, 0, -10);
            (beach.flagsStrongPointList[0].colliderRadius = beach.flagsStrongPointList[0].gameObject.AddComponent<SphereCollider>()).isTrigger = true;
            for (int i = 1; i <= 4; i++) GameObject.Find("BornPoint" + i).transform.position = new Vector3(i * 4 - 10, 0, -14);
            Hide(beach.fightWin, beach.fightFall, beach.resetDataPanelControl);
            // The four players' loading bars and icons; on the result panel their rows with four reward slots each.
            Slots(beach, 4, "playerLoadingList", "playerIconList");
            BeachHeadWin win = beach.fightWin.GetComponent<BeachHeadWin>();
            Slots(win, 4, "playerList", "firstLabelItems", "firstSpriteItems", "secondLabelItems", "secondSpriteItems",
                "thirdLabelItems", "thirdSpriteItems", "fouthLabelItems", "fouthSpriteItems");
            // A row (shown for each player, SetPlayers) holds its no-reward hint object, and that its hint label, which a reward hides.
            string[] rows = { "first", "second", "third", "fouth" };
            for (int i = 0; i < 4; i++)
            {
                var hint = (GameObject)typeof(BeachHeadWin).GetField(rows[i] + "HintObj").GetValue(win);
                hint.transform.SetParent(win.playerList[i].transform, false);
                typeof(BeachHeadWin).GetField(rows[i] + "HintLabel").SetValue(win, Child(hint, "hintLabel", typeof(UILabel)).GetComponent<UILabel>());
                win.playerList[i].SetActive(false);
            }
        }

        // Fills the named list fields of a script with that many blank children (the inspector's lists).
        static void Slots(Component owner, int count, params string[] fields)
        {
            foreach (string field in fields)
            {
                var f = owner.GetType().GetField(field);
                Type e = f.FieldType.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(f.FieldType);
                for (int i = 1; i <= count; i++)
                {
                    GameObject c = Child(owner.gameObject, field + i);
                    list.Add(e == typeof(GameObject) ? c : (object)c.AddComponent(e));
                }
                f.SetValue(owner, list);
            }
        }

        // The barracks and the unit screen: the barracks' link to the city, the unit screen's two star rows (ArmyInfo.ShowArmyStars:
        // 5 odd, 4 even), its lists of six (equipment parts' labels, sprites, red dots, toggles; tabs), and the unit card of its level-up tab (Common.SetArmyItem).
        static void UnitScreens(GameObject ui)
        {
            MainScene main = ui.GetComponent<MainScene>();
            main.campAnchor.GetComponent<Camp>().mainScene = ui;
            ArmyInfo info = main.armyUpgradeAnchor.GetComponent<ArmyInfo>();
            Parts(info.oddStarObj.transform, "1", "2", "3", "4", "5");
            Parts(info.evenStarObj.transform, "1", "2", "3", "4");
            foreach (var f in typeof(ArmyInfo).GetFields())
            {
                Type e = f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
                if (e == null || !(f.GetValue(info) is System.Collections.IList list) || (e != typeof(GameObject) && !typeof(Component).IsAssignableFrom(e))) continue;
                for (int i = 0; i < (f.Name == "upgradeLevelLabelList" ? 3 : 6); i++)   // the promotion tab shows three part requirements
                {
                    GameObject c = Child(info.gameObject, f.Name + i);
                    list.Add(e == typeof(GameObject) ? c : (object)c.AddComponent(e));
                }
            }
            Parts(info.upgradeAnchor.GetComponent<ArmyUpgrade>().unitContainerOBJ.transform, "ArmyName", "BKSprite", "ArmyLevel", "jinjei/jinjeiLevel",
                "jinjieSprite", "odd/1", "odd/2", "odd/3", "odd/4", "odd/5", "Even/1", "Even/2", "Even/3", "Even/4");
        }

        // On a placeholder, Transform.Find makes the missing parts.
        static void Parts(Transform t, params string[] paths)
        {
            foreach (string path in paths) t.Find(path);
        }

        // "UI Root" with its "UICamera" (the NGUI camera the code finds by name) and the "ErrorMsg" node toasts go under.
        static GameObject UIScreen(params Type[] scripts)
        {
            GameObject camera = Child(Root("UI Root", typeof(UIRoot)), "UICamera", typeof(Camera), typeof(UICamera));
            foreach (Type t in scripts) camera.AddComponent(t);
            Child(camera, "ErrorMsg");
            return camera;
        }

        static GameObject Root(string name, params Type[] scripts)
        {
            var go = new GameObject(name) { isPlaceholder = true };
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        static GameObject Child(GameObject parent, string name, params Type[] scripts)
        {
            GameObject go = Root(name);
            go.transform.SetParent(parent.transform, false);
            foreach (Type t in scripts) go.AddComponent(t);
            return go;
        }

        // Panels that the scene file keeps switched off until the code shows them.
        static void Hide(params GameObject[] objects)
        {
            foreach (GameObject go in objects) go.SetActive(false);
        }
    }
}
