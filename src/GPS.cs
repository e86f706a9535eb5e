/*
 * Connects to Google Play Games through a plugin's singleton event system and shows the player's
 * standing against friends on the "Distance" leaderboard. When the connection succeeds, LateLoad
 * requests player-centred friend scores. It keeps retrying until OnScoreListLoaded has cached a
 * leaderboard, then fills two friend slots and the local player's slot and sets loaded. While game
 * and loaded are both true, Update periodically reorders the slots through their Animators and
 * shows the gap to each friend. Connection callbacks toggle the rating button and the gps object,
 * and OnDestroy removes each listener that Start added.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnionAssets.FLE;

public class GPS : MonoBehaviour {
    
    private const string LEADERBOARD_NAME = "Distance";
    private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
    /// <summary>
    /// Entries 0 and 1 show leaderboard ranks 1 and 2, and entry 2 is always the local player, so
    /// LateLoad and Update need exactly three entries here.
    /// </summary>
    public LoadInfo[] infos;
    /// <summary>
    /// Set only by OnScoreListLoaded; LateLoad polls it to know when the request has answered.
    /// </summary>
    GPLeaderBoard loadedLeaderBoard = null;
    private Animator[] myAnim = new Animator[3];
    /// <summary>
    /// Parallel to infos; a value of -1 marks an empty friend slot, so any non-negative distance
    /// ranks above it.
    /// </summary>
    private long[] scores = new long[3];
    public Texture defaulttexture;
    public Button  rating, achivements;
    public Text submitScoreT;
    public GameObject gps;
    public long distance;
    /// <summary>
    /// game is set from outside and cleared by GoMenu; loaded is set by LateLoad once a leaderboard
    /// is present.
    /// </summary>
    public bool game, loaded;
    private float t;
    
    void Start() {
        //listen for GooglePlay events
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        SA_Singleton<GooglePlayManager>.instance.addEventListener("achievements_loaded", OnAchievementsLoaded);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchievementUpdated);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
        SA_Singleton<GooglePlayManager>.instance.addEventListener("score_request_received", OnScoreListLoaded);
        //check if player alrerady connected
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) OnPlayerConnected();
        SA_Singleton<GooglePlayConnection>.instance.connect();
    }

    void OnDestroy() {
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);
        SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchievementsLoaded);
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchievementUpdated);
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_request_received", OnScoreListLoaded);
    }

    void Update(){
        if (game && loaded){
            t += Time.deltaTime;
            // The slots refresh every 0.35 seconds rather than every frame.
            if (t > .35f) {
                // The highest score gets Pos 2 and the lowest Pos 0. With friend scores 500 and
                // 300 and a distance of 400, the second branch runs: friend 0 gets Pos 2, the
                // player Pos 1 and friend 1 Pos 0.
                if (distance > scores[0]) {
                    if (myAnim[0] != null) myAnim[0].SetInteger("Pos", 1);
                    if (myAnim[1] != null) myAnim[1].SetInteger("Pos", 0);
                    if (myAnim[2] != null) myAnim[2].SetInteger("Pos", 2);
                } else if (distance > scores[1]) {
                    if (myAnim[0] != null) myAnim[0].SetInteger("Pos", 2);
                    if (myAnim[1] != null) myAnim[1].SetInteger("Pos", 0);
                    if (myAnim[2] != null) myAnim[2].SetInteger("Pos", 1);
                } else {
                    if (myAnim[0] != null) myAnim[0].SetInteger("Pos", 2);
                    if (myAnim[1] != null) myAnim[1].SetInteger("Pos", 1);
                    if (myAnim[2] != null) myAnim[2].SetInteger("Pos", 0);
                }
                // Shows how far each friend is ahead: 500 - 400 gives 100, and the value turns
                // negative once the player has passed them.
                for (int i = 0; i < scores.Length - 1; i++) {
                    long val = scores[i] - distance;
                    infos[i].score.text = val.ToString();
                }
                // The "#" custom format prints an empty string for a distance of 0.
                infos[2].score.text = distance.ToString("#");
                t = 0;
            }
        }
    }

    public void GoMenu() {
        game = false;
    }
    IEnumerator LateLoad() {
        yield return new WaitForSeconds(2);
        //public load
        GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;
        GPCollectionType displayCollection = GPCollectionType.FRIENDS;
        // The request asks for up to 10 all-time friend scores centred on the player, and its
        // answer arrives through OnScoreListLoaded.
        SA_Singleton<GooglePlayManager>.instance.LoadPlayerCenteredScores(LEADERBOARD_ID, displayTime, displayCollection, 10);
            
        // Waits a further 2 seconds if nothing has arrived yet, or only 0.1 seconds when a
        // leaderboard is already cached from an earlier pass.
        if (loadedLeaderBoard == null) {
            yield return new WaitForSeconds(2);
        } else {
            yield return new WaitForSeconds(0.1f);
        }
        if (loadedLeaderBoard != null){
            loaded = true;
            GPScore currScore = loadedLeaderBoard.GetCurrentPlayerScore (displayTime, displayCollection);
            int displayRank;
            // default to first rank if we don't know current player's rank
            if (currScore == null) {
                displayRank = 1;
            } else {
                int maxShownScores = 5;
                // A rank of 8 gives Clamp(3, 1, 8) = 3, and a rank of 3 gives Clamp(-2, 1, 3) = 1.
                displayRank = Mathf.Clamp (currScore.rank - maxShownScores, 1, currScore.rank);
                
                // keep moving the display rank up until we either have a score at that rank
                // or there are no scores above us
                while (loadedLeaderBoard.GetScore (displayRank, displayTime, displayCollection) == null) {
                    ++displayRank;
                }
            }
            // Slot i takes leaderboard rank i + 1, so ranks 1 and 2 fill the two friend slots.
            for (int i = 0; i < infos.Length - 1; i++){
                GPScore sc = loadedLeaderBoard.GetScore(i + 1, displayTime, displayCollection);
                if (sc != null) {
                    scores[i] = sc.score;
                    GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(sc.playerId);
                    if (player != null){
                        infos[i].playerName.text = player.name;
                        if (player.hasIconImage) {
                            infos[i].avatar.texture = player.icon;
                        } else {
                            infos[i].avatar.texture = defaulttexture;
                        }
                        infos[i].gameObject.SetActive(true);
                        myAnim[i] = infos[i].gameObject.GetComponent<Animator>();
                    } else {
                        // A rank whose player cannot be resolved is treated like a missing score:
                        // the slot gets -1 and is disabled, along with slot 2.
                        scores[i] = -1;
                        infos[i].Disable();
                        infos[2].Disable();
                    }
                } else {
                    scores[i] = -1;
                    infos[i].Disable();
                    infos[2].Disable();
                }
            }
            // loaded is true at this point, so slot 2's GameObject is activated again after any
            // Disable call in the loop above.
            if (loaded){
                infos[2].gameObject.SetActive(loaded);
                infos[2].playerName.text = "Me";
                // Uses the signed-in player's icon when it exists, otherwise the default texture.
                if (SA_Singleton<GooglePlayManager>.instance.player.icon != null) {
                    infos[2].avatar.texture = SA_Singleton<GooglePlayManager>.instance.player.icon;
                } else {
                    infos[2].avatar.texture = defaulttexture;
                }
                myAnim[2] = infos[2].gameObject.GetComponent<Animator>();
            }
        } else {
            loaded = false;
        }
        // Each retry waits and sends another score request, until a leaderboard has been received.
        if (!loaded) StartCoroutine(LateLoad());
    }
    public void OnScoreListLoaded() {
        // Caches the plugin's leaderboard so the polling in LateLoad can pick it up.
        loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);

    }
	public void showAchievementsUI() {
        SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI();
    }
    /// <summary>
    /// Refreshes names and avatars for every slot from ranks 1 to infos.Length and skips ranks with
    /// no score. loadedLeaderBoard is used without a check, so this needs a leaderboard to have
    /// loaded first.
    /// </summary>
    public void Sort() {
        for (int i = 0; i < infos.Length; i++) {
            GPScore sc = loadedLeaderBoard.GetScore(i + 1, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS);
            if (sc == null) continue;
            GooglePlayerTemplate player = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(sc.playerId);
            infos[i].playerName.text = player.name;
            if (player.hasIconImage) {
                infos[i].avatar.texture = player.icon;
            } else {
                infos[i].avatar.texture = defaulttexture;
            }
        }
    }
    public void ConnectGPS() {
        // Toggles the connection: connects when not connected, and disconnects otherwise.
        if (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
            SA_Singleton<GooglePlayConnection>.instance.connect();
        } else {
            SA_Singleton<GooglePlayConnection>.instance.disconnect();
        }
    }

    void OnPlayerDisconnected() {
        Color c = Color.white;
        // An alpha of 100/255, about 0.39, dims the disabled rating button.
        c.a = 100 / 255f;
        rating.interactable = false;
        rating.image.color = c;
        gps.SetActive(true);
    }
    void OnPlayerConnected() {
        rating.interactable = true;
        rating.image.color = Color.white;
        gps.SetActive(false);
        StartCoroutine(LateLoad());
    }

    /// <summary>
    /// Sends the connection result to the same handlers as the connect and disconnect events.
    /// </summary>
    void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
        if (result.IsSuccess) {
            OnPlayerConnected();
        } else {
            OnPlayerDisconnected();
        }
    } 

    public void showLeaderBoard() {
        SA_Singleton<GooglePlayManager>.instance.ShowLeaderBoardById(LEADERBOARD_ID);
    }

    public void submitScore() {
        // PlayerPrefs.GetInt returns 0 when the key is missing, and the int is widened to long for
        // the submit call.
        long currScore = PlayerPrefs.GetInt("BestDistance");
        SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID, currScore);
    }
    void OnScoreSubmited() {
        submitScoreT.text = "OK";
    }


    void OnAchievementsLoaded(CEvent e) {
        //remvoing loadform listner.
        SA_Singleton<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchievementsLoaded);
        GooglePlayResult result = e.data as GooglePlayResult;

        if (result.isSuccess) {
            // Logs every field of each achievement, then shows a popup with the total count.
            foreach (string id in SA_Singleton<GooglePlayManager>.instance.achievements.Keys) {
                GPAchievement achievement = SA_Singleton<GooglePlayManager>.instance.GetAchievement(id);
                Debug.Log(achievement.id);
                Debug.Log(achievement.name);
                Debug.Log(achievement.description);
                Debug.Log(achievement.type);
                Debug.Log(achievement.state);
                Debug.Log(achievement.currentSteps);
                Debug.Log(achievement.totalSteps);
            }
            AN_PoupsProxy.showMessage("Achievments Loaded", "Total Achievements: " + SA_Singleton<GooglePlayManager>.instance.achievements.Count.ToString());

        } else {
            AN_PoupsProxy.showMessage("Achievments Loaded error: ", result.message);

        }
    }
    void OnAchievementUpdated(CEvent e) {
        GP_GamesResult result = e.data as GP_GamesResult;

        // Shows the updated achievement's id and status message both in the status bar and in a
        // popup.
        SA_StatusBar.text = "Achievment Updated: Id: " + result.achievementId +"\n status: " + result.message;
        AN_PoupsProxy.showMessage("Achievment Updated ", "Id: " + result.achievementId + "\n status: " + result.message);
    }
}
