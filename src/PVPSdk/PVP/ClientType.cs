namespace PVPSdk.PVP{
    
    /// <summary>
    /// socket客户端的状态
    /// </summary>
    internal enum SocketClientState{

        //还未做任何操作
        None = 0,       

        //开启一个线程来进行连接
        WaitForConnectThread = 1,

        //开始连接
        StartConnect = 2,

        //已经连接，后面并发送密钥做校验
        Connected = 3,

        //密钥校验通过、只有检验通过后，才能真正进行通信
        CheckTokened = 4,

        //链接被关闭
        Closed=5
    }


    /// <summary>
    /// 用户在各个社交平台的来源
    /// </summary>
    public enum SocialSourceFromType
    {
        /// <summary>
        /// Leading underscore because internal is a C# keyword.
        /// </summary>
        _internal = 1,
        facebook = 3
    }

    /// <summary>
    /// 用户登录使用的账户类型
    /// </summary>
    public enum LoginType{

        Unknown = 0,//非法
        Account=1,//账户与密码
        Guest=2,//游客
        Facebook=3//facebook账户登录

    }

    /// <summary>
    /// 连接pvp-server的状态（不包含连接gm-server的)
    /// </summary>
    public enum ConnectServerState{

        NotLogined=1,//用户未登录或者登录失败
        NotConnected=2,//未连接
        ConnectingOrChecking=3,//正在连接或检验密钥
        Checked=4//检验成功
    }



    /// <summary>
    /// 用户自定义数据最新更新范围
    /// </summary>
    public enum UpdateCustomDataRange{

        None=0,//未更新
        All=1,//所有
        Sended=2//只给自己的文客户端发送-有些时候，会从服务器下发该事件
    }

    /// <summary>
    /// 设备类型
    /// </summary>
    internal enum DeviceType{

        Android=1,//安卓系统
        IOS=2,//IOS系统
        Mobile=3,//移动操作系统
        OTHER=99
    }

}
