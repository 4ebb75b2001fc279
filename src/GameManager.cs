/*
 * Holds the game's session and saved progress as a lazily created singleton: scores, accumulated
 * chips, per-block special chip counts, guide progress, and audio, ad and rating choices, all kept
 * in ObscuredPrefs. Construction caches the other managers first and then loads the archive,
 * because the archive load depends on those references. A round runs StartGame, then PreStartGame,
 * then FinalStartGame (called back from InitObj), with AddScore during play and GameOver at the
 * end. RetryGame and Home reset the score first. Most methods that change saved values call
 * ObscuredPrefs.Save at once, so each change is written immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System;

public class GameManager
{
    private static GameManager instance;
    /// <summary>
    /// PreStart is set while the intro plays. Retry survives PreStartGame, so code that checks the
    /// status during start-up still sees it. Start is set by FinalStartGame and ResumeGame.
    /// </summary>
    public enum gameStatusEnum
    {
        NotStart, PreStart, Start, Retry, End, Pause
    }

    /// <summary>
    /// 教程轮数，与GuideRound比较
    /// </summary>
    public static class NewGuideRoundEnum
    {
        public const int First = 1;
        public const int Second = 2;
    }

    public bool timeTextStayFlag;

    /// <summary>
    /// 当前分数
    /// </summary>
    private ObscuredInt currentScore;

    /// <summary>
    /// 历史最高分
    /// </summary>
    private ObscuredInt highestScore;

    /// <summary>
    /// 变化之前的历史最高分
    /// </summary>
    private ObscuredInt beforeBestScore;

    /// <summary>
    /// 累计获得歌姬碎片
    /// </summary>
    private ObscuredInt accScore;

    /// <summary>
    /// 等级
    /// </summary>
    private ObscuredInt level;

    /// <summary>
    /// 变化之前的累计获得歌姬碎片
    /// </summary>
    private ObscuredInt beforeAccScore;

    /// <summary>
    /// 下一解锁层间
    /// </summary>
    private ObscuredInt nextLevelScore;

    /// <summary>
    /// Common
    /// </summary>
    private Common common;

    /// <summary>
    /// UIManager
    /// </summary>
    private UIManager uiManager;

    /// <summary>
    /// CircleManager
    /// </summary>
    private CircleManager circleManager;

    /// <summary>
    /// 游戏状态
    /// </summary>
    public gameStatusEnum gameStatus;

    /// <summary>
    /// 时间是否不减
    /// </summary>
    public bool timeCountDown = true;

    /// <summary>
    /// 进位
    /// </summary>
    private ObscuredInt carryNum = 1;

    /// <summary>
    /// 难度切换值
    /// </summary>
    private ObscuredInt diffRecord = 0;

    /// <summary>
    /// 难度切换倍率
    /// </summary>
    private ObscuredInt diffRatio = 0;

    /// <summary>
    /// Key是特殊碎片名称，value是对应的碎片值
    /// </summary>
    private Dictionary<string, ObscuredInt> specialBlockChips = new Dictionary<string, ObscuredInt>();

    /// <summary>
    /// 本次游戏是否有解锁新歌姬
    /// </summary>
    private ObscuredInt newUnlockBlockNum = 0;

    /// <summary>
    /// 是否开启声音
    /// </summary>
    private ObscuredBool audioEnable = true;

    /// <summary>
    /// blockConfig
    /// </summary>
    private BlockConfig blockConfig;

    /// <summary>
    /// 是否刚复活
    /// </summary>
    private ObscuredBool reviveFlag = false;
    /// <summary>
    /// 游戏局数(每次从PreStart调整到Start新加1)
    /// </summary>
    private ObscuredInt gameNum = 0;

    /// <summary>
    /// 是否是初次游戏
    /// </summary>
    private ObscuredBool newGuide = false;

    /// <summary>
    /// 教程轮数
    /// </summary>
    private ObscuredInt guideRound = 1;

    /// <summary>
    /// 变化之前的最高分
    /// </summary>
    private ObscuredInt preBestScore = 0;

    /// <summary>
    /// 是否默认关闭广告
    /// </summary>
    private ObscuredBool closeAd = false;

    /// <summary>
    /// 上次游戏解锁时的分数
    /// </summary>
    private ObscuredInt lastGameUnlockAccScore = 0;
    private GameManager()
    {
        // InitModInstance must run before InitArchive, since InitArchive reads common.deleteAll
        // and blockConfig through these cached references.
        InitModInstance();
        InitArchive();
    }

    /// <summary>
    /// scorePanel当前是否上涨
    /// </summary>
    public ObscuredBool upContinueFlag = true;
    /// <summary>
    /// scorePanel当前是否下跌
    /// </summary>
    public ObscuredBool downContinueFlag = false;

    public ObscuredInt CurrentScore {
        get {
            return currentScore;
        }
    }

    public ObscuredInt HighestScore {
        get {
            return highestScore;
        }
    }

    public ObscuredInt BeforeBestScore {
        get {
            return beforeBestScore;
        }

        set {
            beforeBestScore = value;
        }
    }

    public ObscuredInt AccScore {
        get {
            return accScore;
        }
    }

    public ObscuredInt Level {
        get {
            return level;
        }
    }

    public ObscuredInt BeforeAccScore {
        get {
            return beforeAccScore;
        }
    }

    public ObscuredInt NextLevelScore {
        get {
            return nextLevelScore;
        }

        set {
            nextLevelScore = value;
        }
    }

    /// <summary>
    /// Base points for each AddScore call: it starts at 1, grows through AddCarryNum and returns to
    /// 1 in ClearScore.
    /// </summary>
    public ObscuredInt CarryNum {
        get {
            return carryNum;
        }
    }

    public ObscuredInt DiffRecord {
        get {
            return diffRecord;
        }

        set {
            diffRecord = value;
        }
    }

    public ObscuredInt DiffRatio {
        get {
            return diffRatio;
        }

        set {
            diffRatio = value;
        }
    }

    public ObscuredInt NewUnlockBlockNum {
        get {
            return newUnlockBlockNum;
        }
    }

    public ObscuredBool AudioEnable {
        get {
            return audioEnable;
        }
    }

    public ObscuredBool ReviveFlag {
        get {
            return reviveFlag;
        }

        set {
            reviveFlag = value;
        }
    }

    public ObscuredInt GameNum {
        get {
            return gameNum;
        }

        set {
            gameNum = value;
        }
    }

    /// <summary>
    /// True once the guide has been passed through EndGuide or SkipGuide, and false while it is
    /// still pending.
    /// </summary>
    public ObscuredBool NewGuide {
        get {
            return newGuide;
        }
    }

    public ObscuredInt GuideRound {
        get {
            return guideRound;
        }
    }

    public ObscuredInt PreBestScore {
        get {
            return preBestScore;
        }
    }

    /// <summary>
    /// Only ever turns from false to true, through OpenCloseAd.
    /// </summary>
    public ObscuredBool CloseAd {
        get {
            return closeAd;
        }
    }

    public ObscuredInt LastGameUnlockAccScore {
        get {
            return lastGameUnlockAccScore;
        }
    }

    /// <summary>
    /// 获取用户评价结果
    /// 0：首次不评价，1：点击每次不评价，会重新询问，2：评价
    /// </summary>
    private ObscuredInt commentResult = 0;
    public ObscuredInt CommentResult {
        get {
            return commentResult;
        }
    }

    /// <summary>
    /// 最近一次上次不评价的时间
    /// </summary>
    private ObscuredDouble commentTime = 0;

    /// <summary>
    /// 请求评价次数
    /// </summary>
    private ObscuredInt commentNum = 0;

    /// <summary>
    /// 上次刚收集的歌姬碎片名称
    /// </summary>
    private ObscuredString lastSpecialBlockName = string.Empty;
    public ObscuredString LastSpecialBlockName {
        get {
            return lastSpecialBlockName;
        }
    }

    /// <summary>
    /// Created on the first call. The constructor reads the archive at once, so Common and
    /// CircleManager.instance must already be available, since InitArchive dereferences both.
    /// </summary>
    public static GameManager GetInstance()
    {
        if (instance == null) {
            instance = new GameManager();
        }
        return instance;
    }

    /// <summary>
    /// PreStartGame calls this again each round, so the cached references point to whatever
    /// instances are current at that time.
    /// </summary>
    public void InitModInstance()
    {
        common = Common.GetInstance();
        uiManager = UIManager.instance;
        circleManager = CircleManager.instance;
        blockConfig = BlockConfig.GetInstance();
    }

    /// <summary>
    /// 初始化档案
    /// </summary>
    private void InitArchive()
    {
        // Device lock is turned off, so saved values are not bound to the device they were written
        // on.
        ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.None;

        // When the deleteAll switch is set, every saved key is wiped before reading, so each field
        // below takes its default value.
        if (common.deleteAll)
        {
            ObscuredPrefs.DeleteAll();
        }

        highestScore = ObscuredPrefs.GetInt("highestScore", 0);
        beforeBestScore = highestScore;
        accScore = ObscuredPrefs.GetInt("accScore", 0);
        level = ObscuredPrefs.GetInt("level", 0);
        audioEnable = ObscuredPrefs.GetBool("audioEnable", true);
        gameNum = ObscuredPrefs.GetInt("gameNum", 0);
        newGuide = ObscuredPrefs.GetBool("newGuide", false);
        guideRound = ObscuredPrefs.GetInt("guideRound", 1);
        closeAd = ObscuredPrefs.GetBool("closeAd", false);
        lastGameUnlockAccScore = ObscuredPrefs.GetInt("lastGameUnlockAccScore", 0);
        // Both the before and pre best-score baselines start equal to the loaded best score.
        preBestScore = highestScore;
        lastSpecialBlockName = ObscuredPrefs.GetString("lastSpecialBlockName", string.Empty);
        commentResult = ObscuredPrefs.GetInt("commentResult", 0);
        commentTime = ObscuredPrefs.GetDouble("commentTime", 0);
        commentNum = ObscuredPrefs.GetInt("commentNum", 0);

        // A declined rating prompt can be offered again. If a decline time is stored, the user has
        // not rated (2), fewer than two answers were given, and today's start is at least 86400
        // seconds past that time, the result goes back to 0. Example: a decline stamped at day
        // start T, reopened on the day starting at T+86400, resets to 0. After a second answer
        // commentNum is 2 and the result stays.
        if (commentTime != 0 && commentResult != 2 && commentNum < 2 && (Common.GetTodayStartSecond() >= (commentTime + 24 * 3600))) {
            commentResult = 0;
        }
        Dictionary<string, BlockItemConfig> blockDict = blockConfig.GetBlockList(Common.OBJECT_TYPE_SPECIAL_BLOCK);
        // Only blocks with a saved key get an entry, so the dictionary holds just the special
        // blocks that have saved progress. Each count is stored under the block's own name.
        foreach (KeyValuePair<string, BlockItemConfig> kv in blockDict) {
            if (!ObscuredPrefs.HasKey(kv.Key)) {
                continue;
            }
            specialBlockChips.Add(kv.Key, ObscuredPrefs.GetInt(kv.Key));
        }
        beforeAccScore = accScore;
        carryNum = 1;
        ComputeNextLevelScore();

        newUnlockBlockNum = ObscuredPrefs.GetInt("newUnlockBlockNum", 0);
        reviveFlag = false;
        // Difficulty starts at the CircleManager's block count, read through the static instance
        // rather than the cached field.
        diffRatio = CircleManager.instance.blockNum;
        diffRecord = diffRatio;
    }

    /// <summary>
    /// 计算当前解锁所需分数
    /// </summary>
    public void ComputeNextLevelScore()
    {
        // Starts at the current total, so if no threshold is higher the result is the total
        // itself, before the cap is applied.
        nextLevelScore = accScore;
        SortedList<int, List<string>> needUnlockBlockScoreList = BlockConfig.GetInstance().NeedUnlockBlockScoreList;
        // SortedList enumerates keys in ascending order, so the first key strictly above the total
        // is the nearest next threshold. Example: with thresholds 100, 300 and 600, a total of 150
        // gives 300, and a total of 300 gives 600 because equal keys are skipped.
        foreach(KeyValuePair<int, List<string>> kv in needUnlockBlockScoreList) {
            if (kv.Key <= nextLevelScore) {
                continue;
            }
            nextLevelScore = kv.Key;
            break;
        }
        // Caps the result at the configured maximum. With a total of 700 and no higher key, 700 is
        // lowered to MaxUnlockLevelScore if that value is smaller.
        if (nextLevelScore > BlockConfig.GetInstance().MaxUnlockLevelScore) {
            nextLevelScore = BlockConfig.GetInstance().MaxUnlockLevelScore;
        }
    }

    /// <summary>
    /// 增加分数
    /// </summary>
    public void AddScore()
    {
        int addScore = carryNum;
        // Adds a bonus from the continue flags: both set adds 4, one set adds 1. Example: carryNum
        // 2 gives 6 with both flags, 3 with one, and 2 with none.
        if (upContinueFlag && downContinueFlag) {
            addScore = carryNum + 4;
        } else if(upContinueFlag || downContinueFlag) {
            addScore = carryNum + 1;
        }
        currentScore = currentScore + addScore;
        // The best score is saved and reported only when it is beaten, not on a tie.
        if (currentScore > highestScore) {
            highestScore = currentScore;
            ObscuredPrefs.SetInt("highestScore", highestScore);
            HEGameKit.ReportScore(highestScore, Common.GetInstance().RankId);
        }
        // The accumulated total grows by the same amount as the round score and is saved on every
        // call.
        accScore = accScore + addScore;
        ObscuredPrefs.SetInt("accScore", accScore);
        ObscuredPrefs.Save();
        // Both flags are set true after each point, so unless other code clears them, the next
        // call again gets the +4 bonus.
        upContinueFlag = true;
        downContinueFlag = true;
    }

    /// <summary>
    /// 清空当前分数
    /// </summary>
    public void ClearScore()
    {
        currentScore = 0;
        carryNum = 1;
        // diffRecord takes the fixed value 2, while diffRatio is then replaced by the
        // CircleManager's block count. After a reset the two differ unless blockNum is 2.
        diffRatio = 2;
        diffRecord = diffRatio;
        // Up is set true and down false, so the first point of a new round gets the +1 bonus
        // rather than +4.
        upContinueFlag = true;
        downContinueFlag = false;
        diffRatio = CircleManager.instance.blockNum;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        UIManager.instance.StartGame();
        PreStartGame();
    }

    /// <summary>
    /// 准备开始游戏，处理一些障碍物进入前的属性
    /// </summary>
    public void PreStartGame()
    {
        // A Retry status is kept here so that later checks, such as in InitObj.StartGame, still
        // see it. FinalStartGame later replaces it with Start.
        if (gameStatus != gameStatusEnum.Retry) {
            gameStatus = gameStatusEnum.PreStart;
        }
        InitModInstance();
        ResourceManager.GetInstance().InitModInstance();
        UIManager.instance.PreStart();
        common.StartObj();
    }

    /// <summary>
    /// 最终开始游戏
    /// </summary>
    public void FinalStartGame()
    {
        // Reached from InitObj's delayed callback. It clears any revive marker and counts the
        // round.
        gameStatus = gameStatusEnum.Start;
        reviveFlag = false;
        UIManager.instance.ActiveCurrentPanel(true);
        AddGameNum();
        // The initial blocks enter here only once the guide is passed. During the guide they enter
        // through EndGuide instead.
        if (newGuide) {
            StartInitObj();
        }
        // Takes a snapshot of the best score as the round begins.
        preBestScore = highestScore;
    }

    /// <summary>
    /// 开始将Init对象进场
    /// </summary>
    public void StartInitObj()
    {
        circleManager.InitBlock();
    }

    /// <summary>
    /// 增加游戏局数，此方法从PreSTART调整到START调用
    /// </summary>
    public void AddGameNum()
    {
        gameNum ++;
        ObscuredPrefs.SetInt("gameNum", gameNum);
        ObscuredPrefs.Save();
    }
    /// <summary>
    /// 重新游戏
    /// </summary>
    public void RetryGame()
    {
        // The score is cleared and Retry is set before StartGame, because PreStartGame assigns
        // PreStart only when the status is not Retry.
        ClearScore();
        gameStatus = gameStatusEnum.Retry;
        StartGame();
    }

    /// <summary>
    /// 结束游戏
    /// </summary>
    public void GameOver()
    {
        ResourceManager.GetInstance().AddBlocks(false);
        uiManager.EndGame();
        // Moves the baselines up to the final totals and recomputes the next threshold from the
        // new accumulated total.
        beforeAccScore = accScore;
        beforeBestScore = highestScore;
        ComputeNextLevelScore();
        circleManager.GameOver();
        common.InitStartObj();
        common.EndGame();
        BlockFactory.instance.GameOver();
        AudioManager.instance.StopUIAudio();
        Achievement.instance.CommitAchievements();
    }

    public void Home()
    {
        // Resets the score like RetryGame does, but returns to NotStart without starting a round.
        ClearScore();
        gameStatus = gameStatusEnum.NotStart;
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        gameStatus = gameStatusEnum.Pause;
        uiManager.PauseGame();
        AudioManager.instance.PauseUIAudio();
    }

    /// <summary>
    /// 恢复游戏
    /// </summary>
    public void ResumeGame()
    {
        gameStatus = gameStatusEnum.Start;
        AudioManager.instance.ResumeUIAudio();
    }

    /// <summary>
    /// 增加进位
    /// </summary>
    /// <param name="num"></param>
    public void AddCarryNum(int num)
    {
        // Raises the base points of every later AddScore call until ClearScore runs. A negative
        // num lowers them.
        carryNum = carryNum + num;
    }

    /// <summary>
    /// 设置是否时间不能减少
    /// </summary>
    public void SetTimeCountDown()
    {
        // Flips the flag on each call, so two calls restore the original value.
        if (timeCountDown) {
            timeCountDown = false;
        } else {
            timeCountDown = true;
        }
    }

    /// <summary>
    /// add to special block dict
    /// </summary>
    /// <param name="name"></param>
    /// <param name="num"></param>
    public void AddSpecialBlockChip(string name, int num)
    {
        // A name containing "(Clone)" loses its last seven characters, which is the length of that
        // suffix: "Star(Clone)" becomes "Star".
        if (name.Contains("(Clone)")) {
            name = name.Substring(0, name.Length - 7);
        }
        if (!specialBlockChips.ContainsKey(name)) {
            specialBlockChips.Add(name, 0);
        }
        Dictionary<string, BlockItemConfig> blockItemDict = blockConfig.GetBlockList(Common.OBJECT_TYPE_SPECIAL_BLOCK);
        // Indexing the config throws if the name is not a configured special block. Once the count
        // reaches ScoreLimit, further chips are ignored and nothing is saved. Example with
        // ScoreLimit 3: calls raise the count from 0 to 1, 2 and 3, the third call unlocks the
        // block, and a fourth call returns here.
        if (specialBlockChips[name] >= blockItemDict[name].ScoreLimit) {
            return;
        } else {
            specialBlockChips[name]++;
            // Checking for equality fires the unlock exactly once, on the chip that reaches the
            // limit.
            if (specialBlockChips[name] == blockItemDict[name].ScoreLimit) {
                ResourceManager.GetInstance().increasedUnlockSpecialBlockNames.Add(name);
                lastSpecialBlockName = name;
                ObscuredPrefs.SetString("lastSpecialBlockName", lastSpecialBlockName);
            }
        }
        // Saves the count under the block name, the same key InitArchive reads back.
        ObscuredPrefs.SetInt(name, specialBlockChips[name]);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 获取特殊碎片列表
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, ObscuredInt> GetAllSpecialBlockChipData()
    {
        // Returns the live dictionary, so any change the caller makes alters this state.
        return specialBlockChips;
    }

    /// <summary>
    /// 获取对应特殊方块的数据
    /// </summary>
    /// <param name="blockName"></param>
    /// <returns></returns>
    public int GetSpecialBlockChipNum(string blockName)
    {
        // Blocks with no chips yet report 0 instead of throwing.
        if (!specialBlockChips.ContainsKey(blockName)) {
            return 0;
        }
        return specialBlockChips[blockName];
    }

    /// <summary>
    /// 设置解锁新方块数
    /// </summary>
    /// <param name="num"></param>
    public void SetNewUnlockBlock(int num)
    {
        newUnlockBlockNum = num;
        ObscuredPrefs.SetInt("newUnlockBlockNum", num);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 关闭声音
    /// </summary>
    public void CloseAudio()
    {
        audioEnable = false;
        ObscuredPrefs.SetBool("audioEnable", audioEnable);
        ObscuredPrefs.Save();
        AudioManager.instance.StopAudio();
    }

    /// <summary>
    /// 开启声音
    /// </summary>
    public void OpenAudio()
    {
        audioEnable = true;
        ObscuredPrefs.SetBool("audioEnable", audioEnable);
        ObscuredPrefs.Save();
        AudioManager.instance.PlayBackGroundMusic();
    }

    /// <summary>
    /// 获得用有的特殊方块数量
    /// </summary>
    /// <returns></returns>
    public int GetOwnedSpecialBlocksNum()
    {
        Dictionary<string, BlockItemConfig> blockItemDict = blockConfig.GetBlockList(Common.OBJECT_TYPE_SPECIAL_BLOCK);
        int totalNum = 0;
        foreach(KeyValuePair<string, ObscuredInt> kv in specialBlockChips) {
            // Counts entries at or above their limit. A stored name that is missing from the
            // config throws here.
            if (kv.Value >= blockItemDict[kv.Key].ScoreLimit) {
                totalNum ++;
            }
        }

        return totalNum;
    }

    /// <summary>
    /// 通过引导
    /// </summary>
    public void EndGuide()
    {
        // Setting true marks the guide as passed, and the initial blocks are spawned at once.
        newGuide = true;
        StartInitObj();
        ObscuredPrefs.SetBool("newGuide", newGuide);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 增加引导轮数，完成后调用
    /// </summary>
    public void AddGuideRound()
    {
        // The round number is compared against the NewGuideRoundEnum values.
        guideRound ++;
        ObscuredPrefs.SetInt("guideRound", guideRound);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 打开关闭的广告
    /// </summary>
    public void OpenCloseAd()
    {
        if (closeAd) {
            return;
        }
        closeAd = true;
        ObscuredPrefs.SetBool("closeAd", closeAd);
        ObscuredPrefs.Save();
    }

    public void SetLastGameUnlockAccScore(int num)
    {
        lastGameUnlockAccScore = num;
        ObscuredPrefs.SetInt("lastGameUnlockAccScore", lastGameUnlockAccScore);
        ObscuredPrefs.Save();
    }

    public void SkipGuide()
    {
        // 跳过引导，直接进入游戏
        newGuide = true;
        ObscuredPrefs.SetBool("newGuide", newGuide);

        // Skipping jumps straight to round Second (2) without spawning the initial blocks, unlike
        // EndGuide.
        guideRound = 2;
        ObscuredPrefs.SetInt("guideRound", guideRound);

        ObscuredPrefs.Save();
    }

    /// <summary>
    /// 确定评价结果
    /// </summary>
    /// <param name="comment"></param>
    public void SetComment(bool comment)
    {
        // Rated (2) is final, so later calls change nothing.
        if (commentResult == 2) {
            return;
        }
        if (comment) {
            commentResult = 2;
        } else {
            commentResult = 1;
        }
        // Each answer is counted and stamped with today's start. InitArchive uses both values to
        // decide whether to ask again a day later.
        commentNum++;
        commentTime = Common.GetTodayStartSecond();
        ObscuredPrefs.SetInt("commentResult", commentResult);
        ObscuredPrefs.SetInt("commentNum", commentNum);
        ObscuredPrefs.SetDouble("commentTime", commentTime);
        ObscuredPrefs.Save();
    }

}
