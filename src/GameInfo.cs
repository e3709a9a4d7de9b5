/*
 * Holds shared game state in one object that survives scene loads, reached through the static
 * _instance set in Awake. Player data comes first from the local store under the "infos" key. When
 * connected, it can then come from the network copy, which replaces it only if newer and for the
 * same player id. Win counts against each friend live in friendDic keyed by friend id, and each
 * friend's record is sent back to the network under the id as text. Other helpers sort answer
 * groups by length and pick random names and countries for AI opponents.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

/// <summary>
/// 用于临时保存游戏信息
/// 在切换场景是不会被销毁
/// </summary>
public class GameInfo : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so when two GameInfo objects wake, the later one is the one
    /// every caller reaches.
    /// </summary>
    public static GameInfo _instance;

    //游戏模式，每日挑战或闯关
    [HideInInspector]
    public GameType gameType;

    //当前闯到第几关
    [HideInInspector]
    public CurrentLayer currentLayer;

    //闯关模式下的难度等级
    [HideInInspector]
    public BattleLevel battleLevel;

    //期望表情
    public EmojiType emojiType;

    //灰色材质
    public Material grayMaterial;

    //显示的字母
    [HideInInspector]
    public string letterStr;

    //乱序后的字母组数组
    [HideInInspector]
    public string[] answerStrArr;

    //显示的字母组数组
    [HideInInspector]
    public string[] answerShowStrArr;

    //设备类型
    [HideInInspector]
    public DeviceType deviceType;

    //每日挑战获得的经验值
    [HideInInspector]
    public int experienceNum;

    //标记是否进入过选择面板
    [HideInInspector]
    public bool isInSettlemenPanel;

    //Bool变量表示对手是否有退出
    [HideInInspector]
    public bool isOpponentLeft;
    //标识：每日挑战选择的日期中有否过关失败(每日挑战中只有答错才会结束比赛)
    [HideInInspector]
    public bool dailyIsLevelCompleted;
    //每日挑战选择了奖牌样式的关卡
    [HideInInspector]
    public bool dailyIsShowMedal;
    //选择的天数
    [HideInInspector]
    public int selectedDateNum;
    //保存每日挑战闯关的信息
    [HideInInspector]
    public string dailyLevelStr;

    [HideInInspector]
    public string dailyLevelType;

    //标记该玩家是不是第一次玩游戏
    [HideInInspector]
    public bool isNoviceGuidance;

    [HideInInspector]
    public bool isNeverRate;

    [HideInInspector]
    public int winRateOLConfigNum;
    [HideInInspector]
    public int dailyRateOLConfigNum;
    [HideInInspector]
    public int[] laterRateOLConfigNumArr;

    public string shareStr;
    /// <summary>
    /// These six lists start empty rather than null, so callers can add to or count them before
    /// anything fills them.
    /// </summary>
    [HideInInspector]
    public  List<string> battleEasyList = new List<string>();
    [HideInInspector]
    public  List<string> battleNormalList = new List<string>();
    [HideInInspector]
    public  List<string> battleHardList = new List<string>();
    [HideInInspector]
    public  List<string> dailyEasyList = new List<string>();
    [HideInInspector]
    public  List<string> dailyNormalList = new List<string>();
    [HideInInspector]
    public  List<string> dailyHardList = new List<string>();
    //加密串
    public string app_Key = "YOUR_APP_KEY";
    public string ipAdr = string.Empty;

    public int loginType;
    public int matchType;
    /// <summary>
    /// 玩家信息内容
    /// </summary>
    public GamePlayer gamePlayer = new GamePlayer();
    /// <summary>
    /// 好友战绩记录
    /// </summary>
    public Dictionary<ulong, GameFriends> friendDic = new Dictionary<ulong, GameFriends>();
    /// <summary>
    /// 游戏匹配到的玩家信息内容
    /// </summary>
    public List<GamePlayer> playerList = new List<GamePlayer>();
    public int gameSeed = 1;

    /// <summary>
    /// Entry i holds "Guest" followed by i, so the seven names run from index 0 to 6.
    /// </summary>
    public List<string> GuestAvatarNameList = new List<string>()
    {
        "Guest0",
        "Guest1",
        "Guest2",
        "Guest3",
        "Guest4",
        "Guest5",
        "Guest6"
    };
    /// <summary>
    /// Unlike the guest list, numbering starts at 1: entry i holds "Fb" followed by i + 1, thirty
    /// names in all.
    /// </summary>
    public List<string> FBAvatarNameList = new List<string>()
    {
        "Fb1",
        "Fb2",
        "Fb3",
        "Fb4",
        "Fb5",
        "Fb6",
        "Fb7",
        "Fb8",
        "Fb9",
        "Fb10",
        "Fb11",
        "Fb12",
        "Fb13",
        "Fb14",
        "Fb15",
        "Fb16",
        "Fb17",
        "Fb18",
        "Fb19",
        "Fb20",
        "Fb21",
        "Fb22",
        "Fb23",
        "Fb24",
        "Fb25",
        "Fb26",
        "Fb27",
        "Fb28",
        "Fb29",
        "Fb30"
    };

    //等级名数组
    public string[] rankStrArr = new string[] { "Novice", "Beginner", "Student", "Amateur", "Skilled", "Adept", "Veteran",
        "Professional", "Mentor", "Expert", "Genius", "Master", "Guru", "Legend" };

    //AI的国家和名字
    private List<string> AIName = new List<string>()
    { "John","Michelle","Amy","Kim","Mary","David","すずき","くにはら","みしょう",
        "고아라","접속사","Adriana","Aimée","Gaetano","Giordano","Giuseppe","Frances",
        "Sultan","Алла","Анна","Sunny","James","Maria","Michael","Sarah","Robert","くぼかわ",
        "なつはら","호격명사","Alexane","Amanda","Salvatore","Uberto","Дуня","Евгения",
        "May","Clara","Barbara","Aika","Yasmín","Lily","William","Jessica","Paul",
        "Crystal","Peter","そとま","가변명사","부사","Anaïs","Angèle","Aurora","Лариса",
        "Люба","Тася","Gilm","Jutta","Coral","Zuria","César","范子","Jennifer","George",
        "Rachel","Thomas","Lisa","Daniel","うえやま","형용사","Andréanne","Anna","Susan",
        "Лиза","Шурочка","Шура","Gluck","Lenz","Delphine","Dorothy","Bliss","Cain","Elizabeth",
        "Kevin","Angela","Richard","Emily","Charles","Eva","しょうだ","Ange","Angela","Agnese",
        "Martha","Груня","Валенька","Паша","Jacobi","Bree","Alice","Mark","Eric","Edilaine","Dorian Vells",
        "Lam Corin","Pipa 2204","Nadia Quell","Teresa","zhoulin Fa","cookie","Mansoor","蔸蔸爸","Selin Oyah",
        "小煜","Oliver","Hạnh Vũ","Estela Varga","Azhra","kamali","Mahmoud","橙子","Kurtz",
        "Виктор Ладомир","Faisal Dunmar","akhtar","Barron","Nuraya Bessi","Lia Ferrão",
        "溫斯頓","Glenda Marrow","Nélia","Ola","水淼","سامي نور","Helga Strunz","Ace","Rosana",
        "Ольга Дремина","Linh Bao","魅魇","Kaur","Elzo","豆漿油條","Juhász","君澜","Hazby","衹為伱乖",
        "Таня","Oberoi","怣","kalander","Ko Taviel","Mirela T","萌萌的大白菜","B. Wulandika Sari","正在加载中",
        "มาลี ใจดี","Алина Ветрова","te amo","Ewa","凸凸凸凸","Odah","Yalçın","Loi","春日野穹","Kit Lomb",
        "银古","González","Amel","bu ratmi","Perssoñ","한지우","nia Belmonte","哆啦B梦","Надежда","Solanki","佐为",
        "Мария","كريم حسان","FAIRY TAIL","Farooq","山雞","Dimas Arya","琦玉老师","Silva","Ayşenur","憤怒的小磚頭",
        "Anil Varma","Cida","katia","你的名字","최민호","Ramiro Tello","Carol","ramón","飛翔的荷蘭人","Iker Salas",
        "Ozcan","Nazwa","selin aydan","Nour Ab","J. B.","Надежда","Elif Karasoy","Nurul Aina","Yahya","Lumi42xo",
        "Robin Q.","Jakab","Галина Орлова","윤서아","秋刀魚","Rima","尐酒窩","Mollie384","Betty","Jolanta","尛儍苽","quillaby",
        "Felix","Mai Đỗ","Márta","สมชาย ดีงาม","Fátima","Giada","Karine","Lotte Brandau","Fürjes","Fürjes","Moss",
        "ΕΛΕΝΗ ΠΑΠ","Fuchs L.","Soloman","Noel","Dawn Pelley","Pooja","Carla Benning","Rosa Helena","Белкина","นภา แสงทอง",
        "людмила зорина","Rina 2077","Kristie","Иришка","Марина","Татьяна","jorge almar","Araújo","Борис Лунев","可樂",
        "Fadilah","พิชิต","Alba","Theresia","森下ユキ","María","Frenz","尐尐","강미숙","Жумагул","Greta Holm","Stefani",
        "螞蟻絆大象","Neli Prado","Sandra","Виктория","sekar dewi","ปุ๊ก นะ","Ramos","يوسف هادي","Zara Ilyn","Swanson",
        "joyce","Shirley","Payne","Сибиряк","Blondell","Ateş","Brabcová","Tari Lestya","Ram","Jemma","Müller","Shelby","walker",
        "DEWI TRI","박은지","頭號二货","Коваль","Jatmiko","Zoya","Byerly","Sarah","Conceição","Lan Thủy Tiên","Moxwell","Dorri Vex",
        "Rob Amin","Neil Harker","Holly R","Escareño","ليلى ليلى","Ксения Полевая","Kranitz","Jo Wren","Kinna","Tim","Martinon",
        "Patricia","Karl Seidel","Victor Tsang","KATHLEEN"};
    /// <summary>
    /// GetAICountry draws from this list separately from AIName, so an AI's country is not tied to
    /// its name; there are twelve codes in all.
    /// </summary>
    private List<string> AICountry = new List<string>()
    { "us", "vn", "hk", "jp", "kr", "lr", "mf", "my", "tr", "gb", "de", "ru" };


    /// <summary>
    /// Public, so a value set in the inspector replaces the initial 100.
    /// </summary>
    public int opponentLeaveOnlineParam = 100;

    void Awake()
    {
        _instance = this;

        // Keeps this object, and so every field here, alive across scene loads; without it the
        // state would be lost when a new scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Sorts the given array in place by string length, shortest first, swapping whenever an
    /// earlier slot holds a longer string than a later one. It works on the parameter, which hides
    /// the field of the same name, so the field is sorted only when passed in. Strings of equal
    /// length may change order. Example: ["abc","a","ab"] becomes ["a","abc","ab"] after i = 0 and
    /// ["a","ab","abc"] after i = 1.
    /// </summary>
    public void SortAnswerStrArr(string[] answerStrArr)
    {
        int answerStrArrLenth = answerStrArr.Length;
        for (int i = 0; i < answerStrArrLenth; i++)
        {
            for (int j = i; j < answerStrArrLenth; j++)
            {
                if (answerStrArr[i].Length > answerStrArr[j].Length)
                {
                    string tmpStr = answerStrArr[i];
                    answerStrArr[i] = answerStrArr[j];
                    answerStrArr[j] = tmpStr;
                }
            }
        }
    }

    //从本地存储中读取玩家数据
    public bool ReadFromLocal()
    {
        // An absent key gives no text, so a first run returns false and gamePlayer keeps its
        // initial value.
        string playerJsonStr = PlayerPrefsManager.GetStringData("infos");
        if (playerJsonStr.Length > 0)
        {
            // Replaces the whole gamePlayer object with the stored copy, so fields missing from
            // the JSON take their defaults from GamePlayer.
            this.gamePlayer = JsonUtility.FromJson<GamePlayer>(playerJsonStr);
            return true;
        }
        return false;
    }
    //从网上读取玩家数据
    public bool ReadFromNet()
    {
        // Offline, gamePlayer is left unchanged and false tells the caller no network data was
        // used.
        if (NetWorkManager.IsConnectPVP)
        {
            Dictionary<string, byte[]> tmpDic = NetWorkManager.GetInfo();
            if (tmpDic.ContainsKey("infos"))
            {
                GamePlayer tmp = JsonUtility.FromJson<GamePlayer>(Encoding.UTF8.GetString(tmpDic["infos"]));
                // The network copy wins only if its versionCode is strictly higher and its id
                // matches the local one. Example: local version 5 and network version 6 with the
                // same id takes the network copy; network version 5, or 6 with another id, keeps
                // the local data. Reading local data first makes this compare against the stored
                // copy rather than the initial one.
                if (tmp.versionCode > this.gamePlayer.versionCode && tmp.id == this.gamePlayer.id)
                {
                    this.gamePlayer = tmp;
                }
            }
            // Name, avatar and country always come from the current network player, whichever copy
            // won above.
            if (NetWorkManager.GetPlayer() != null)
            {
                this.gamePlayer.name = NetWorkManager.GetPlayer().name;
                this.gamePlayer.imgUrl = NetWorkManager.GetPlayer().avatar;
                this.gamePlayer.country = NetWorkManager.GetPlayer().countryCode;
            }
            // Returns true whenever connected, even if no "infos" entry was found.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 好友单独子记录存档
    /// </summary>
    /// <param name="friendID">好友ID</param>
    /// <param name="friendWin">好友赢为true</param>
    public void SaveFriendRecord(ulong friendID, bool friendWin)
    {
        // A friend not yet in friendDic gets its entry, with its stored record read first, as
        // the friend list does.
        if (!friendDic.ContainsKey(friendID))
        {
            // The new entry takes its name from the cached challenge, and the read below also
            // refreshes every other friend in friendDic, not only this one.
            friendDic[friendID] = new GameFriends(friendID, NetWorkManager.Instance.cacheChallenge.challengeName);
            ReadFriendRecordFromNet();
        }
        // A friend's win raises friendScore; any other result raises myScore.
        if (friendWin) { friendDic[friendID].friendScore++; }
        else { friendDic[friendID].myScore++; }
        // Only this friend's record is serialised; offline, the new count stays in memory and is
        // not sent.
        string friendDicJson = JsonUtility.ToJson(friendDic[friendID]);
        if (NetWorkManager.IsConnectPVP)
        {
            Dictionary<string, byte[]> dic = new Dictionary<string, byte[]>();
            // The key is the friend id as decimal text, the same key ReadFriendRecordFromNet looks
            // up.
            dic.Add(friendID.ToString(), Encoding.UTF8.GetBytes(friendDicJson));
            NetWorkManager.UpdateInfo(dic);
        }
    }
    public bool ReadFriendRecordFromNet()
    {
        if (NetWorkManager.IsConnectPVP)
        {
            Dictionary<string, byte[]> tmpDic = NetWorkManager.GetInfo();
            // Keys are copied first because assigning friendDic entries while enumerating its Keys
            // would throw.
            List<ulong> keys = new List<ulong>();
            foreach (ulong item in friendDic.Keys)
            {
                keys.Add(item);
            }
            for (int i = 0; i < keys.Count; i++)
            {
                if (tmpDic.ContainsKey(keys[i].ToString()))
                {
                    GameFriends tmp = JsonUtility.FromJson<GameFriends>(Encoding.UTF8.GetString(tmpDic[keys[i].ToString()]));
                    // A stored record replaces the whole entry; friends with no stored record keep
                    // their in-memory counts.
                    friendDic[keys[i]] = tmp;
                }
            }
            return true;
        }
        return false;
    }

    public string GetAIName()
    {
        // Range with integers excludes the upper bound, so the index runs from 0 to Count - 1;
        // names listed twice are picked twice as often.
        int index = UnityEngine.Random.Range(0, AIName.Count);
        return AIName[index];
    }
    public string GetAICountry()
    {
        int index = UnityEngine.Random.Range(0, AICountry.Count);
        return AICountry[index];
    }

    private int GetOpponentLeaveOnlineParam()
    {
        return 100;
    }
}
