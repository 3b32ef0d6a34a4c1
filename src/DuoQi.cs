/*
 * Runs a three-flag capture battle in which each side's score starts at 200 and drains once per
 * second by an amount that grows with the number of flags the other side holds. Server messages
 * come in through UpdateProtocol: capture updates adjust the held-flag counts and HUD flag icons,
 * and the result message opens the win or loss panel. Init must run before scoring so both scores
 * exist, and StartGame's countdown sets isStart, which gates the unit routing in
 * FindNextGrabFlagPoint. Scores are kept only as bytes from Common.Encrypt with the Game key and
 * IV, and are decrypted and parsed on each read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DuoQi : MonoBehaviour {
    /// <summary>
    /// Starting score for both sides; also the divisor that turns a remaining score into a
    /// progress-bar fraction.
    /// </summary>
    private const int InitScore = 200;
    private const int flagPoint = 1;

    private const int FlagOne = 1;
    private const int FlagTwo = 4;
    private const int FlagThree = 10;
    public UILabel actorScoreLabel;
    public UILabel emenyScoreLabel;
    public UILabel actorNameLabel;
    public UILabel emenyNameLabel;
    public UILabel timeLabel;
    public UILabel fightNumber;
    public List<Transform> flagsList;
    public List<GameObject> actorFlagSprites;
    public List<GameObject> emenyFlagSprites;
    public UIProgressBar actorScoreProgressBar;
    public UIProgressBar emenyScoreProgressBar;
    /// <summary>
    /// Seconds left until the next score drain; starting at 1 makes the first drain happen about
    /// one second after the first frame.
    /// </summary>
    private float currTime = 1f;
    private GameObject uiCamera;
    /// <summary>
    /// Encrypted decimal strings of each side's score; null until Init, which UpdateScore checks
    /// for.
    /// </summary>
    private byte[] actorScore;
    private byte[] emenySocre;
    /// <summary>
    /// Flags each side holds, kept by DealWithCapture; index counts for the HUD icons and the drain
    /// size in SubScore.
    /// </summary>
    private int actorCaptureStrongPointNumber;
    private int emenyCaptureStrongPointNumber;
    private static DuoQi duoQi;
    private bool fightOver;
    private bool isStart;
    /// <summary>
    /// Built in Start in the same order as flagsList, so index i in both lists is the same flag;
    /// FindNextGrabFlagPoint relies on this.
    /// </summary>
    private List<StrongPoint> flagsStrongPointList;

    private void Awake() {
        // Static instance returned by GetInstance; the most recently awakened DuoQi replaces any
        // earlier one.
        duoQi = this;
        uiCamera = GameObject.Find("UICamera");
    }

    public static DuoQi GetInstance() {
        return duoQi;
    }

    private void Start() {
        // Subscribes this object to server messages, which arrive in UpdateProtocol.
        ProtocolMessage.GetInstance().Register(gameObject, new UpdateProtocol(UpdateProtocol));
        actorScoreProgressBar.value = 1.0f;
        emenyScoreProgressBar.value = 1.0f;
        flagsStrongPointList = new List<StrongPoint>();
        for (int index = 0; index < flagsList.Count; ++index) {
            flagsStrongPointList.Add(item: flagsList[index: index].gameObject.GetComponent<StrongPoint>());
        }
        for (int index = 0; index < flagsStrongPointList.Count; ++index) {
            FightLevel.GetInstance().AddStrongPoint(flagsStrongPointList[index: index]);
        }
    }

    /// <summary>
    /// Once fightOver is set, no more drains occur, so a finished score stays where it is.
    /// </summary>
    private void Update() {
        if (fightOver) return;
        // Accumulates RealTime.deltaTime and calls SubScore each time a full second has passed,
        // then restarts the one-second count.
        if (currTime <= 0.0) {
            SubScore();
            currTime = 1f;
        }
        currTime -= RealTime.deltaTime;
    }

    /// <summary>
    /// Command 143 shows the final result and 10007 carries a flag capture or release; any other
    /// command is ignored.
    /// </summary>
    public void UpdateProtocol(IMessageReflectiveParaInterface para) {
        switch (para.CMD) {
            case 143:
                ShowFightRes();
                break;
            case 10007:
                DealWithCapture(para: para);
                break;
        }
    }

    /// <summary>
    /// Each side's held-flag count drains the opponent's score: 1 flag takes 1, 2 flags take 4, and
    /// 3 or more take 10 per tick. For example, an enemy at 200 while the actor holds 2 flags drops
    /// to 196 and its bar to 0.98.
    /// </summary>
    private void SubScore() {
        if (actorCaptureStrongPointNumber > 0) {
            var remainingScore = int.Parse(s: Common.Decrypt(emenySocre, Game.GetInstance().key, Game.GetInstance().IV));
            if (actorCaptureStrongPointNumber == 1)
                --remainingScore;
            else if (actorCaptureStrongPointNumber == 2)
                remainingScore -= 4;
            else
                remainingScore -= FlagThree;
            // At zero or below the score is clamped to 0, the bar emptied and the win reported;
            // this branch does not return, so the enemy's drain on the actor still runs in the
            // same tick.
            if (remainingScore <= 0) {
                var zeroScore = 0;
                emenyScoreProgressBar.value = 0.0f;
                emenySocre = Common.Encrypt(zeroScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                FightLevel.GetInstance().FightRes(true);
                fightOver = true;
                UpdateScore();
            }
            else {
                var enemyProgress = (float) remainingScore/InitScore;//=200f
                emenySocre = Common.Encrypt(remainingScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                emenyScoreProgressBar.value = enemyProgress;
            }
        }
        // Mirror of the branch above, draining the actor's score by the enemy's held count and
        // reporting a loss at zero.
        if (emenyCaptureStrongPointNumber > 0) {
            var remainingScore = int.Parse(s: Common.Decrypt(actorScore, Game.GetInstance().key, Game.GetInstance().IV));
            if (emenyCaptureStrongPointNumber == 1)
                --remainingScore;
            else if (emenyCaptureStrongPointNumber == 2)
                remainingScore -= 4;
            else
                remainingScore -= FlagThree;
            if (remainingScore <= 0) {
                var zeroScore = 0;
                actorScoreProgressBar.value = 0.0f;
                actorScore = Common.Encrypt(zeroScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
                FightLevel.GetInstance().FightRes(false);
                fightOver = true;
                UpdateScore();
                // Returns after refreshing the labels, so the shared UpdateScore at the end is not
                // called a second time.
                return;
            }
            var actorProgress = (float) remainingScore/InitScore;
            actorScoreProgressBar.value = actorProgress;
            actorScore = Common.Encrypt(remainingScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        }
        UpdateScore();
    }

    /// <summary>
    /// Marks the fight over so Update stops draining, shows the connecting overlay and sends the
    /// battle-over request with the fielded army IDs and dead list.
    /// </summary>
    public void FightRes(List<string> skillIDList, bool win) {
        fightOver = true;
        Common.ShowConnectUI(true, false);
        GameServerNetProcess.GetInstance().SendGrabFlagBattleChallengeOverRequest(win, ActorManager.GetInstance().GetOnFightArmyServerIDList(), ActorManager.GetInstance().GetOnFightArmyDeadList());
    }

    /// <summary>
    /// Must run before scores are read: it sets both encrypted scores to 200 and fills the name
    /// labels from local player data and the challenge response.
    /// </summary>
    public void Init() {
        MiniMap.GetInstance().DrawDuoQiFlagsPosition(flagsList);
        MiniMap.GetInstance().UpdateMiniMap();
        actorScore = Common.Encrypt(InitScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        emenySocre = Common.Encrypt(InitScore.ToString(), Game.GetInstance().key, Game.GetInstance().IV);
        UpdateScore();
        actorNameLabel.text = GameData.GetInstance().NickName;
        emenyNameLabel.text = DuoQiData.GetInstance().grabFlagBattleChallengeResponse.enemyName;
    }

    /// <summary>
    /// Decrypts and shows each score; a null score, as before Init, leaves its label unchanged.
    /// </summary>
    private void UpdateScore() {
        if (actorScore != null) {
            var score = int.Parse(s: Common.Decrypt(actorScore, Game.GetInstance().key, Game.GetInstance().IV));
            actorScoreLabel.text = score.ToString();
        }
        if (emenySocre == null) return;
        {
            var score = int.Parse(s: Common.Decrypt(emenySocre, Game.GetInstance().key, Game.GetInstance().IV));
            emenyScoreLabel.text = score.ToString();
        }
    }

    public void SurrenderGame() {
        // Shows a confirm/cancel box and passes this GameObject with the name CloseDuoQi, which
        // leaves the battle.
        MessageBox.GetInstance().ShowMessageBox(MessageBoxType.ENTERCANCEL, uiCamera, "CloseDuoQi", gameObject, GameLangrage.GetCharactor("523"));
    }

    public void CloseDuoQi() {
        // The next scene name is set before LoadingScene loads so the loading scene has a
        // destination.
        Game.GetInstance().nextSceneName = "MainScene2";
        Application.LoadLevel("LoadingScene");
    }

    public void StartGame() {
        StartCoroutine(routine: PlayPrepareAnimation(second: 5));
    }

    /// <summary>
    /// A capture (isTaken) adds one to the side given by takenType, where 1 is the actor and any
    /// other value the enemy; a release subtracts one from that side.
    /// </summary>
    private void DealWithCapture(IMessageReflectiveParaInterface para) {
        var strongPointReflctive = (StrongPointReflctive) para;
        if (strongPointReflctive.content.isTaken) {
            if (strongPointReflctive.content.takenType == 1)
                ++actorCaptureStrongPointNumber;
            else
                ++emenyCaptureStrongPointNumber;
        }
        else if (strongPointReflctive.content.takenType == 1)
            --actorCaptureStrongPointNumber;
        else
            --emenyCaptureStrongPointNumber;
        // Shows the first N icons for a side holding N flags: with 2 held and 3 icons, icons 0 and
        // 1 are on and icon 2 is off.
        for (var index = 0; index < actorFlagSprites.Count; ++index) {
            if (index < actorCaptureStrongPointNumber)
                actorFlagSprites[index: index].SetActive(value: true);
            else
                actorFlagSprites[index: index].SetActive(value: false);
        }
        for (var index = 0; index < emenyFlagSprites.Count; ++index) {
            if (index < emenyCaptureStrongPointNumber)
                emenyFlagSprites[index: index].SetActive(value: true);
            else
                emenyFlagSprites[index: index].SetActive(value: false);
        }
    }

    /// <summary>
    /// Shows the control panel, waits 0.8 s, counts down from second to 1 at one-second steps,
    /// waits one more second and then hides the number and panel and sets isStart; for 5 this takes
    /// about 6.8 s.
    /// </summary>
    private IEnumerator PlayPrepareAnimation(int second, bool canBuildFriend = true) {
        MainUI.GetInstance().fightUI.ShowUIControlPanel(onoff: true);
        yield return new WaitForSeconds(seconds: 0.8f);
        for (int i = second; i > 0; i--) {
            fightNumber.text = i.ToString();
            // Deactivating, resetting both tweens, enabling them and reactivating replays the fade
            // and scale for each new digit.
            fightNumber.gameObject.SetActive(value: false);
            fightNumber.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            fightNumber.gameObject.GetComponent<TweenAlpha>().enabled = true;
            fightNumber.gameObject.GetComponent<TweenScale>().enabled = true;
            fightNumber.gameObject.SetActive(value: true);
            yield return new WaitForSeconds(seconds: 1.0f);
        }
        yield return new WaitForSeconds(seconds: 1.0f);
        fightNumber.gameObject.SetActive(value: false);
        MainUI.GetInstance().fightUI.ShowUIControlPanel(onoff: false);
        isStart = true;
    }

    private void ShowFightRes() {
        // On a win, the reward in the battle-over response is turned into a FightResInfo for the
        // win panel; a loss only opens the loss panel.
        if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.win) {
            GameServerNetProcess.GetInstance().SendGetRankingListRequest(type: 3);
            var fightWin = MainUI.GetInstance().fightUI.fightWin.gameObject.GetComponent<FightWin>();
            var fightRes = new FightResInfo();
            if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward != null) {
                fightRes.Exp = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.exp;
                if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res != null) {
                    for (var index = 0; index < DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res.Count; ++index) {
                        // Resource entries are matched by type to gold, iron, supply or xiangyan;
                        // any other type is skipped, and a repeated type keeps the last count.
                        if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].type == Game.GOLD)
                            fightRes.gold = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].count;
                        else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].type == Game.IRON)
                            fightRes.iron = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].count;
                        else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].type == Game.JUNXU)
                            fightRes.supply = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].count;
                        else if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].type == Game.XIANGYAN)
                            fightRes.xiangyan = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.res[index: index].count;
                    }
                }
                if (DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items != null)
                {
                    for (var index = 0; index < DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items.Count; ++index)
                    {
                        var itemInfo = new FightResInfo.ItemInfo();
                        itemInfo.iconName = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[index: index].icon.ToString();
                        itemInfo.count = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[index: index].count;
                        itemInfo.name = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[index: index].name;
                        itemInfo.itemID = DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.reward.items[index: index].id;
                        fightRes.itemList.Add(item: itemInfo);
                    }
                }
            }
            fightRes.StarCount = 3;
            fightRes.lName = string.Empty;
            // Fight info is set before the panel is activated, and SetInfo runs after activation.
            fightWin.SetFightInfo(fightRes);
            MainUI.GetInstance().fightUI.fightWin.gameObject.SetActive(value: true);
            fightWin.SetInfo();
            var challengeInfo = DuoQiData.GetInstance().GetChallengeInfo(DuoQiData.GetInstance().FightPid);
            Debug.Log(message: challengeInfo);
            // Rank change is shown only when challenge info exists for the fought player.
            if (challengeInfo != null) {
                fightWin.SetRankInfo(challengeInfo.icon, challengeInfo.name, challengeInfo.level, DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.orginalRank, GameData.GetInstance().IconName, GameData.GetInstance().NickName, GameData.GetInstance().Level, DuoQiData.GetInstance().grabFlagBattleChallengeOverResponse.currentRank);
            }
        }
        else {
            MainUI.GetInstance().fightUI.fightFall.GetComponent<FightFall>().SetLevelName(name: string.Empty);
            MainUI.GetInstance().fightUI.fightFall.gameObject.SetActive(value: true);
        }
        // Runs after either outcome to request updated resources.
        GameServerNetProcess.GetInstance().SendResRequestMessage();
    }

    /// <summary>
    /// Sends a unit group toward a flag, and only after the countdown has set isStart; flagsList
    /// needs at least three entries. Squared distances are compared, so 64 is a radius of 8 and 225
    /// a radius of 15.
    /// </summary>
    public void FindNextGrabFlagPoint(int groupID, Transform objTrans, bool isEmeny) {
        var guardRadiusSqr = 225f;
        var holdRadiusSqr = 64f;
        if (!isStart) return;
        var sqrMagnitude1 = (flagsList[index: 0].position - objTrans.position).sqrMagnitude;
        var sqrMagnitude2 = (flagsList[index: 1].position - objTrans.position).sqrMagnitude;
        var sqrMagnitude3 = (flagsList[index: 2].position - objTrans.position).sqrMagnitude;
        if (isEmeny) {
            // When the side holds all three flags: a group within 8 of any flag stays put;
            // otherwise one within 15 goes to the nearest-listed such flag, checked in order 0, 1,
            // 2; otherwise a random flag is picked.
            if (emenyCaptureStrongPointNumber == 3) {
                if (sqrMagnitude1 <= (double) holdRadiusSqr || sqrMagnitude2 <= (double) holdRadiusSqr || sqrMagnitude3 <= (double) holdRadiusSqr)
                    return;
                if (sqrMagnitude1 <= (double) guardRadiusSqr) {
                    EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 0].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (sqrMagnitude2 <= (double) guardRadiusSqr) {
                    EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 1].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (sqrMagnitude3 <= (double) guardRadiusSqr) {
                    EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 2].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                // Random.Range with integer bounds excludes the maximum, so this yields 1, 2 or 3.
                var randomFlag = UnityEngine.Random.Range(1, 4);
                if (randomFlag == 1) {
                    EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 0].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (randomFlag == 2) {
                    EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 1].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: 2].position, needNavigate: false, groupID: groupID.ToString());
            }
            else {
                // Picks k from 1 to 3 minus held and moves to the k-th flag not held by the enemy
                // (takenType other than 2). For example, holding 1 gives k of 1 or 2, chosen among
                // the two remaining flags in list order.
                var freeFlagPick = UnityEngine.Random.Range(1, 4 - emenyCaptureStrongPointNumber);
                var freeFlagsSeen = 0;
                for (var index = 0; index < flagsStrongPointList.Count; ++index) {
                    if (flagsStrongPointList[index: index].takenType != 2) {
                        ++freeFlagsSeen;
                        if (freeFlagPick == freeFlagsSeen) {
                            EmenyManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                            EmenyManager.GetInstance().MoveToTarget(target: flagsList[index: index].position, needNavigate: false, groupID: groupID.ToString());
                            break;
                        }
                    }
                }
            }
        }
        else {
            // The group currently selected in the fight UI is never moved here.
            if (int.Parse(s: MainUI.GetInstance().fightUI.GetSelectSoliderGroupID()) == groupID)
                return;
            if (actorCaptureStrongPointNumber == 3) {
                if (sqrMagnitude1 <= (double) holdRadiusSqr || sqrMagnitude2 <= (double) holdRadiusSqr || sqrMagnitude3 <= (double) holdRadiusSqr)
                    return;
                if (sqrMagnitude1 <= (double) guardRadiusSqr) {
                    ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 0].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (sqrMagnitude2 <= (double) guardRadiusSqr) {
                    ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 1].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (sqrMagnitude3 <= (double) guardRadiusSqr) {
                    ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 2].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                var randomFlag = UnityEngine.Random.Range(1, 4);
                if (randomFlag == 1) {
                    ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 0].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                if (randomFlag == 2) {
                    ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                    ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 1].position, needNavigate: false, groupID: groupID.ToString());
                    return;
                }
                ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                ActorManager.GetInstance().MoveToTarget(target: flagsList[index: 2].position, needNavigate: false, groupID: groupID.ToString());
            }
            else {
                // Same free-flag choice as the enemy branch, counting flags whose takenType is not
                // 1; if fewer free flags are seen than k, no move is issued.
                var freeFlagPick = UnityEngine.Random.Range(1, 4 - actorCaptureStrongPointNumber);
                var freeFlagsSeen = 0;
                for (var index = 0; index < flagsStrongPointList.Count; ++index) {
                    if (flagsStrongPointList[index: index].takenType != 1) {
                        ++freeFlagsSeen;
                        if (freeFlagPick == freeFlagsSeen) {
                            Debug.Log(message: freeFlagPick);
                            ActorManager.GetInstance().SetNeedMove(needMove: false, groupID: groupID.ToString());
                            ActorManager.GetInstance().MoveToTarget(target: flagsList[index: index].position, needNavigate: false, groupID: groupID.ToString());
                            break;
                        }
                    }
                }
            }
        }
    }
}
