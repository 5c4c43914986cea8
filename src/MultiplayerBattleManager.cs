/*
 * Runs a two-player real-time match over Google Play Games, moving through stages FINDING,
 * PREPARE, INFO, WAIT, GAME and END. A quick game is created, and once the room connects, both
 * sides exchange castle data and bake it. After both players signal ready, they race for maxTime
 * seconds to raise their score through won hunts (addFishValue). Messages are byte arrays whose
 * first byte is a type and whose integers are 4 little-endian bytes. Finish requests from either
 * side are queued in flags and handled in Update only while canFinish is set.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Collections.Generic;
using System.IO;

public class MultiplayerBattleManager : MonoBehaviour, RealTimeMultiplayerListener
{
    #region VARIABLMENTOS

    public static MultiplayerBattleManager instance;

    public GameObject start;
    public GameObject waiting_start;

    public MultiplayerEndScreen endScreen;
    public MultiplayerWaitRoomScreen waitRoomScreen;

    [HideInInspector]
    public bool active;
    [HideInInspector]
    public int youScore;
    [HideInInspector]
    public string youName;
    [HideInInspector]
    public int opponentScore;
    [HideInInspector]
    public string opponentName;
    [HideInInspector]
    public int time;

    /// <summary>
    /// Type codes sent as the first byte of every message.
    /// </summary>
    private const byte START_MSG = 0, END_MSG = 1, SCORE_MSG = 2, SHIP_MSG = 3;
    /// <summary>
    /// Stage values for the match flow; 0 means no match.
    /// </summary>
    private const byte FINDING_STAGE = 1, PREPARE_STAGE = 2, INFO_STAGE = 3, WAIT_STAGE = 4, GAME_STAGE = 5, END_STAGE = 6;

    /// <summary>
    /// Seconds of unscaled time to wait for castle data before giving up.
    /// </summary>
    public float prepareTimeout = 20;
    public int maxTime = 120;

    private string opponentID;
    /// <summary>
    /// Unscaled time at which the GAME stage began.
    /// </summary>
    private float t0;
    private bool isEnd;
    private bool isStart;
    private bool baking;
    private bool youStart;
    private bool opponentStart;
    private bool prepareDataRsv;
    private float prepareTime;
    private int lastCount = -1;

    private int stage;

    private bool shipDataUploaded;
    private bool shipDataDownloaded;
    /// <summary>
    /// Reader over the opponent's castle message, positioned past the type byte.
    /// </summary>
    private BinaryReader opponentShipData;

    private bool youWannaFinish = false;
    private bool opponentWannaFinish = false;
    /// <summary>
    /// Gates handling of the finish flags; cleared during baking and after the end begins.
    /// </summary>
    private bool canFinish = false;

    /// <summary>
    /// Marks a score not yet sent; Update resends it during the GAME stage.
    /// </summary>
    private bool dirtScore = false;

    #endregion

    #region UNITYMETODOS

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (!active)
        {
            return;
        }

        // Own finish requests take precedence, and at most one request is handled per frame.
        if (canFinish)
        {
            if (youWannaFinish)
            {
                youFinish();
                youWannaFinish = false;
                return;
            }

            if (opponentWannaFinish)
            {
                opponentFinish();
                opponentWannaFinish = false;
                return;
            }
        }

        if (stage == PREPARE_STAGE)
        {
            if (!shipDataDownloaded)
            {
                // Once the own data is sent and the opponent's has arrived, it becomes the
                // secondary castle and baking starts. canFinish is cleared meanwhile, so leave
                // requests wait.
                if (shipDataUploaded && opponentShipData != null)
                {
                    Globals.castles.setSecCastle(1, opponentShipData);
                    baking = true;
                    canFinish = false;
                    shipDataDownloaded = true;
                }
                else
                {
                    // Runs only while the opponent's data is missing; it times out after
                    // prepareTimeout seconds.
                    prepareTime += Time.unscaledDeltaTime;
                    if (prepareTime > prepareTimeout)
                    {
                        youWannaFinish = true;
                        MsgManager.show(TextLang.get("multiplayer_failed"));
                    }
                }
            }

            if (baking)
            {
                if (Globals.castles.bakeFinished())
                {
                    MenuManager.instance.goMapMenu("MultiplayerMap");
                    baking = false;
                }
            }

            if (!shipDataUploaded)
            {
                sendShipData();
            }
        }

        if (stage == WAIT_STAGE)
        {
            if (youStart && opponentStart)
            {
                isStart = true;
                t0 = Time.unscaledTime;
                waiting_start.SetActive(false);
                MapScreen.showButtons();
                stage = GAME_STAGE;
            }
        }

        if (stage == GAME_STAGE)
        {
            // Remaining seconds clamped at 0, e.g. maxTime 120 and 30.4 s elapsed gives 90.
            time = Mathf.Max(0, maxTime - (int)(Time.unscaledTime - t0));

            // sendEnd sets isEnd through startEnd, so it fires once.
            if (time == 0 && !isEnd)
            {
                sendEnd();
            }

            if (dirtScore)
            {
                sendScoreData();
            }
        }

        // From the INFO stage on, an empty participant list ends the match on this side.
        if (stage >= INFO_STAGE)
        {
            List<Participant> part = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
            if (part.Count == 0)
            {
                youWannaFinish = true;
            }
        }
    }

    #endregion

    public void StartBattle()
    {
        // Ignored unless idle, which prevents two concurrent matches.
        if (stage != 0)
        {
            return;
        }

        SocialController.instance.LoadSocial();
        resetVars();

        waitRoomScreen.gameObject.SetActive(true);
        waitRoomScreen.Find();

        stage = FINDING_STAGE;

        int max = Globals.weapons.getMax();

        // Asks for exactly one opponent. A one-bit mask from the highest weapon index (e.g. max 3
        // gives 8) is passed to the quick-game request.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, 0, (ulong)(uint)(1 << max), this);
        canFinish = true;
    }

    public void StartBattleRandom()
    {
        if (stage != 0)
        {
            return;
        }

        SocialController.instance.LoadSocial();
        resetVars();

        waitRoomScreen.gameObject.SetActive(true);
        waitRoomScreen.Find();

        stage = FINDING_STAGE;
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, 0, this);
        canFinish = true;
    }

    /// <summary>
    /// Resets per-match state. stage is set by the caller.
    /// </summary>
    private void resetVars()
    {
        active = true;
        youScore = 0;
        opponentScore = 0;
        time = maxTime;

        isEnd = false;
        isStart = false;
        youStart = false;
        opponentStart = false;
        prepareDataRsv = false;
        prepareTime = 0;

        shipDataUploaded = false;
        shipDataDownloaded = false;
        opponentShipData = null;

        opponentWannaFinish = false;
        youWannaFinish = false;

        dirtScore = false;

        lastCount = -1;
    }

    private void Prepare()
    {
        // Keeps the screen awake during the match; finish restores the system setting.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        List<Participant> part = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();

        foreach (Participant p in part)
        {
            // The participant whose id differs from self's is the opponent; the other is this
            // player.
            if (!p.ParticipantId.Equals(PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId))
            {
                opponentName = p.DisplayName;
                opponentID = p.ParticipantId;
            }
            else
            {
                youName = p.DisplayName;
            }
        }

        stage = PREPARE_STAGE;
        waitRoomScreen.Prepare();

        //Enviar data de los barcos ha a los otros jugadores
        shipDataUploaded = false;
        sendShipData();
    }

    private void sendShipData()
    {
        MemoryStream m = new MemoryStream();
        m.WriteByte(SHIP_MSG);
        // Output is the type byte followed by the castle serialization. Flush ensures every
        // buffered byte is in the stream before ToArray.
        BinaryWriter bw = new BinaryWriter(m);
        Globals.castles.toBinary(bw);
        bw.Flush();
        PlayGamesPlatform.Instance.RealTime.SendMessage(true, opponentID, m.ToArray());

        shipDataUploaded = true;
    }

    private void sendScoreData()
    {
        // 5 bytes: type plus score, e.g. 300 gives [2, 44, 1, 0, 0].
        byte[] score = buildMsg(new byte[5], youScore, 1);
        score[0] = SCORE_MSG;
        PlayGamesPlatform.Instance.RealTime.SendMessage(true, opponentID, score);
        dirtScore = false;
    }

    #region LISTENER
    public void OnRoomSetupProgress(float percent)
    {
        print("Multiplayer: room setup progress, " + percent + "%");
    }

    public void OnRoomConnected(bool success)
    {
        if (!success)
        {
            youWannaFinish = true;
            MsgManager.show(TextLang.get("multiplayer_failed"));
            return;
        }

        Prepare();
        print("Multiplayer: room connected success");
    }
    public void OnLeftRoom()
    {
        print("Multiplayer: I left the room");
    }

    public void OnParticipantLeft(Participant participant)
    {
        print("Multiplayer: Opponent left the room, " + participant.ParticipantId);
        opponentWannaFinish = true;
    }

    public void OnPeersConnected(string[] participantIds)
    {
        print("Multiplayer: On Peers Connected, " + string.Join(", ", participantIds));
    }

    public void OnPeersDisconnected(string[] participantIds)
    {
        print("Multiplayer: On Peers Disconnected, " + string.Join(", ", participantIds));
        opponentWannaFinish = true;
    }

    private void opponentFinish()
    {
        print("Opponent Finish");
        if (isStart)
        {
            // When the opponent leaves a started match while tied or ahead, their score is dropped
            // to 0. For example, at 50 to 80 this player wins 50 to 0, and at 0 to 10 the match is
            // a draw.
            if (opponentScore >= youScore)
            {
                opponentScore = 0;
            }
            end();
        }
        else
        {
            // Before the match starts, leaving just tears the match down.
            finish();
        }
    }

    private void youFinish()
    {
        print("You Finish");
        if (isStart)
        {
            // Leaving a started match zeroes this player's score, so it ends as a loss or a draw.
            youScore = 0;
            end();
        }
        else
        {
            finish();
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        if (!active)
        {
            return;
        }

        switch (data[0])
        {
            case START_MSG:
                opponentStart = true;
                print("Multiplayer: Start msg received");
                break;

            case SCORE_MSG:
                opponentScore = msgToInt(data, 1);
                print("Multiplayer: Score msg received, " + opponentScore);
                break;

            case END_MSG:
                // An end from the opponent is echoed back once. The received bytes 1–4 hold the
                // sender's own score, and the higher value is kept in case a score update was
                // lost.
                if (!isEnd)
                {
                    sendEnd();
                }

                opponentScore = Mathf.Max(opponentScore, msgToInt(data, 1));

                end();

                print("Multiplayer: End msg received, " + youScore + ", " + opponentScore);
                break;

            case SHIP_MSG:
                // The reader wraps the whole array, so the type byte is skipped first.
                opponentShipData = new BinaryReader(new MemoryStream(data));
                opponentShipData.ReadByte();
                print("Multiplayer: Castle msg received");
                break;
        }
    }
    #endregion

    public void ready()
    {
        byte[] msg = new byte[1];
        msg[0] = START_MSG;
        PlayGamesPlatform.Instance.RealTime.SendMessage(true, opponentID, msg);

        start.SetActive(false);
        waiting_start.SetActive(true);
        youStart = true;
        stage = WAIT_STAGE;
    }

    private void sendEnd()
    {
        // 9 bytes: type, own score in bytes 1–4 and the opponent's score in bytes 5–8; the
        // receiver reads only bytes 1–4.
        byte[] ms = buildMsg(new byte[9], youScore, 1);
        buildMsg(ms, opponentScore, 5);

        ms[0] = END_MSG;
        PlayGamesPlatform.Instance.RealTime.SendMessage(true, opponentID, ms);

        startEnd();
    }

    public void startMap()
    {
        waitRoomScreen.gameObject.SetActive(false);
        start.SetActive(true);
        stage = INFO_STAGE;
        canFinish = true;
    }

    public void endMap()
    {
        start.SetActive(false);
        waiting_start.SetActive(false);
        endScreen.gameObject.SetActive(false);
    }

    private void startEnd()
    {
        // Closes any open hunt and ignores further finish requests.
        isEnd = true;
        MonsterCatchManager.forceExit();
        AskManager.forceHide();
        stage = END_STAGE;
        canFinish = false;
    }

    private void end()
    {
        startEnd();

        int result = youScore - opponentScore;
        if (result > 0)
        {
            // The winner receives both scores combined, e.g. 120 against 80 pays 200.
            int value = youScore + opponentScore;
            endScreen.showWin(value);

            if (Money.canAdd(value))
            {
                Money.add(value, null);
            }
        }
        else if (result < 0)
        {
            endScreen.showLose();
        }
        else
        {
            endScreen.showDraw();
        }
        MapScreen.hideButtons();

        // Leaves the room after 5 seconds, letting the result screen show.
        Invoke("finish", 5);
    }

    public void finish()
    {
        if (!active)
        {
            return;
        }

        print("finish battle");
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();

        startEnd();
        waitRoomScreen.gameObject.SetActive(false);
        Globals.castles.setSecCastle(1, null);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        MenuManager.instance.goMainMenu();
        canFinish = false;
        active = false;
        // Returning to stage 0 allows a new match to start.
        stage = 0;
    }

    private void Yes()
    {
        youWannaFinish = true;
    }

    public void giveUp()
    {
        AskManager.show(TextLang.get("are_you_sure"), gameObject);
    }

    public void cancel()
    {
        youWannaFinish = true;
    }

    /// <summary>
    /// Ignored after the end; otherwise the new score is sent at once.
    /// </summary>
    public void addFishValue(int value)
    {
        if (isEnd)
        {
            return;
        }

        youScore += value;
        dirtScore = true;
        sendScoreData();
    }

    private byte[] buildMsg(byte[] msg, int value, int i)
    {
        // Writes value little-endian at index i, e.g. 300 (0x12C) gives 44, 1, 0, 0.
        msg[i] = (byte)(value & 0xff);
        msg[i + 1] = (byte)((value >> 8) & 0xff);
        msg[i + 2] = (byte)((value >> 16) & 0xff);
        msg[i + 3] = (byte)((value >> 24) & 0xff);
        return msg;
    }

    private int msgToInt(byte[] msg, int i)
    {
        // Inverse of buildMsg, rebuilding the int from the four bytes at i.
        return msg[i] | (msg[i + 1] << 8) | (msg[i + 2] << 16) | (msg[i + 3] << 24);
    }
}
