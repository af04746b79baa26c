namespace Honeywell.Style.UiModel
{
    /// <summary>
    /// Style font family and values been added to actual icon control for display.
    /// Use less structure, hierarchical, using string bind would give IntelliSense from IDE.
    /// </summary>
    public sealed class FontIcons
    {
        #region Icomoon
        [System.Obsolete("Prefer to use Building icons")]
        public sealed class IcoMoon
        {
            #region Font family name
            /// <summary>
            /// Style font family name contain icon definition
            /// </summary>
            public static readonly string FontNameStyle = "IconMoonStyle";
            #endregion

            #region Font Value definition
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe900;
            /// </remarks>
            public static readonly FontIcon Error = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue900"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe901;
            /// </remarks>
            public static readonly FontIcon Youtube = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue901"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe902;
            /// </remarks>
            public static readonly FontIcon Weibo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue902"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe903;
            /// </remarks>
            public static readonly FontIcon Facebook = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue903"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe904;
            /// </remarks>
            public static readonly FontIcon Linkedin = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue904"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe905;
            /// </remarks>
            public static readonly FontIcon Twitter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue905"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe906;
            /// </remarks>
            public static readonly FontIcon Instagram = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue906"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe907;
            /// </remarks>
            public static readonly FontIcon Warning = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue907"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe908;
            /// </remarks>
            public static readonly FontIcon Success = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue908"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe909;
            /// </remarks>
            public static readonly FontIcon Light = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue909"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90a;
            /// </remarks>
            public static readonly FontIcon Filter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90b;
            /// </remarks>
            public static readonly FontIcon Camera = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90c;
            /// </remarks>
            public static readonly FontIcon Globe = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90d;
            /// </remarks>
            public static readonly FontIcon Map = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90e;
            /// </remarks>
            public static readonly FontIcon Print = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90f;
            /// </remarks>
            public static readonly FontIcon Attach = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe910;
            /// </remarks>
            public static readonly FontIcon CreditCard = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue910"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe911;
            /// </remarks>
            public static readonly FontIcon SmartPhone = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue911"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe912;
            /// </remarks>
            public static readonly FontIcon MultipleDevices = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue912"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe913;
            /// </remarks>
            public static readonly FontIcon CloudAndSun = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue913"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe914;
            /// </remarks>
            public static readonly FontIcon Reload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue914"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe915;
            /// </remarks>
            public static readonly FontIcon ExitFullScreen = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue915"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe916;
            /// </remarks>
            public static readonly FontIcon FullScreen = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue916"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe917;
            /// </remarks>
            public static readonly FontIcon Up = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue917"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe918;
            /// </remarks>
            public static readonly FontIcon Plus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue918"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe919;
            /// </remarks>
            public static readonly FontIcon Down = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue919"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91a;
            /// </remarks>
            public static readonly FontIcon Minus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91b;
            /// </remarks>
            public static readonly FontIcon FullBattery = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91c;
            /// </remarks>
            public static readonly FontIcon MedBattery = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91d;
            /// </remarks>
            public static readonly FontIcon LowBattery = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91e;
            /// </remarks>
            public static readonly FontIcon NoBattery = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91f;
            /// </remarks>
            public static readonly FontIcon Reminder = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe920;
            /// </remarks>
            public static readonly FontIcon SpeakerOff = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue920"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe921;
            /// </remarks>
            public static readonly FontIcon SpeakerOn = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue921"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe922;
            /// </remarks>
            public static readonly FontIcon Unlocked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue922"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe923;
            /// </remarks>
            public static readonly FontIcon Locked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue923"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe924;
            /// </remarks>
            public static readonly FontIcon Vm = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue924"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe925;
            /// </remarks>
            public static readonly FontIcon Download = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue925"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe926;
            /// </remarks>
            public static readonly FontIcon Upload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue926"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe927;
            /// </remarks>
            public static readonly FontIcon Send = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue927"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe928;
            /// </remarks>
            public static readonly FontIcon Save = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue928"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe929;
            /// </remarks>
            public static readonly FontIcon Alert = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue929"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92a;
            /// </remarks>
            public static readonly FontIcon Wifi = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92b;
            /// </remarks>
            public static readonly FontIcon Users = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92c;
            /// </remarks>
            public static readonly FontIcon User = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92d;
            /// </remarks>
            public static readonly FontIcon Tools = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92e;
            /// </remarks>
            public static readonly FontIcon Email = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92f;
            /// </remarks>
            public static readonly FontIcon Location = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe930;
            /// </remarks>
            public static readonly FontIcon Notification = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue930"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe931;
            /// </remarks>
            public static readonly FontIcon Help = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue931"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe932;
            /// </remarks>
            public static readonly FontIcon Star = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue932"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe933;
            /// </remarks>
            public static readonly FontIcon Messages = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue933"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe934;
            /// </remarks>
            public static readonly FontIcon Shop = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue934"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe935;
            /// </remarks>
            public static readonly FontIcon Home = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue935"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe936;
            /// </remarks>
            public static readonly FontIcon Document = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue936"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe937;
            /// </remarks>
            public static readonly FontIcon Flag = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue937"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe938;
            /// </remarks>
            public static readonly FontIcon Pause = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue938"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe939;
            /// </remarks>
            public static readonly FontIcon Play = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue939"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93a;
            /// </remarks>
            public static readonly FontIcon Calendar = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93b;
            /// </remarks>
            public static readonly FontIcon Settings = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93c;
            /// </remarks>
            public static readonly FontIcon Info = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93d;
            /// </remarks>
            public static readonly FontIcon Delete = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93e;
            /// </remarks>
            public static readonly FontIcon Share = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93f;
            /// </remarks>
            public static readonly FontIcon CaratUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe940;
            /// </remarks>
            public static readonly FontIcon CaratDown = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue940"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe941;
            /// </remarks>
            public static readonly FontIcon CaratLeft = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue941"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe942;
            /// </remarks>
            public static readonly FontIcon CaratRight = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue942"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe943;
            /// </remarks>
            public static readonly FontIcon Edit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue943"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe944;
            /// </remarks>
            public static readonly FontIcon Magnify = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue944"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe945;
            /// </remarks>
            public static readonly FontIcon Check = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue945"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe946;
            /// </remarks>
            public static readonly FontIcon Close = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue946"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe947;
            /// </remarks>
            public static readonly FontIcon Menu = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue947"
            };
            #endregion
        }
        #endregion
        #region Honeywell Global
        public sealed class Global
        {
            #region Font family name
            /// <summary>
            /// Style font family name contain icon definition
            /// </summary>
            public static readonly string FontNameStyle = "IconHoneywellGlobalStyle";
            #endregion
            #region Font Value definition
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe900;
            /// </remarks>
            public static readonly FontIcon BadgeAlert = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue900"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe901;
            /// </remarks>
            public static readonly FontIcon BadgeHelp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue901"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe902;
            /// </remarks>
            public static readonly FontIcon BadgeInfo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue902"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe903;
            /// </remarks>
            public static readonly FontIcon BadgeStop = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue903"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe904;
            /// </remarks>
            public static readonly FontIcon BadgeWarning = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue904"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe905;
            /// </remarks>
            public static readonly FontIcon BatteryEmpty = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue905"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe906;
            /// </remarks>
            public static readonly FontIcon BatteryFull = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue906"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe907;
            /// </remarks>
            public static readonly FontIcon BatteryLow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue907"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe908;
            /// </remarks>
            public static readonly FontIcon BatteryMid = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue908"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe909;
            /// </remarks>
            public static readonly FontIcon Calendar = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue909"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90a;
            /// </remarks>
            public static readonly FontIcon Camera = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90b;
            /// </remarks>
            public static readonly FontIcon CaretDown = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90c;
            /// </remarks>
            public static readonly FontIcon CaretLeft = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90d;
            /// </remarks>
            public static readonly FontIcon CaretRight = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90e;
            /// </remarks>
            public static readonly FontIcon CaretUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90f;
            /// </remarks>
            public static readonly FontIcon Check = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe910;
            /// </remarks>
            public static readonly FontIcon Close = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue910"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe911;
            /// </remarks>
            public static readonly FontIcon CreditCard = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue911"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe912;
            /// </remarks>
            public static readonly FontIcon Delete = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue912"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe913;
            /// </remarks>
            public static readonly FontIcon Document = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue913"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe914;
            /// </remarks>
            public static readonly FontIcon EditCircled = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue914"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe915;
            /// </remarks>
            public static readonly FontIcon Edit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue915"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe916;
            /// </remarks>
            public static readonly FontIcon Email = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue916"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe917;
            /// </remarks>
            public static readonly FontIcon Expand = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue917"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe918;
            /// </remarks>
            public static readonly FontIcon Export = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue918"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe919;
            /// </remarks>
            public static readonly FontIcon FileDownload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue919"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91a;
            /// </remarks>
            public static readonly FontIcon FileUpload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91b;
            /// </remarks>
            public static readonly FontIcon Filter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91c;
            /// </remarks>
            public static readonly FontIcon FlagIcon = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91d;
            /// </remarks>
            public static readonly FontIcon FullscreenEnter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91e;
            /// </remarks>
            public static readonly FontIcon FullscreenExit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91f;
            /// </remarks>
            public static readonly FontIcon Globe = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe920;
            /// </remarks>
            public static readonly FontIcon Graph = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue920"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe921;
            /// </remarks>
            public static readonly FontIcon Home = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue921"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe922;
            /// </remarks>
            public static readonly FontIcon Location = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue922"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe923;
            /// </remarks>
            public static readonly FontIcon Locked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue923"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe924;
            /// </remarks>
            public static readonly FontIcon Map = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue924"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe925;
            /// </remarks>
            public static readonly FontIcon MenuIcon = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue925"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe926;
            /// </remarks>
            public static readonly FontIcon Message = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue926"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe927;
            /// </remarks>
            public static readonly FontIcon MultipleDevices = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue927"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe928;
            /// </remarks>
            public static readonly FontIcon Notification = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue928"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe929;
            /// </remarks>
            public static readonly FontIcon Paperclip = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue929"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92a;
            /// </remarks>
            public static readonly FontIcon Pc = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92b;
            /// </remarks>
            public static readonly FontIcon Phone = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92c;
            /// </remarks>
            public static readonly FontIcon PlaybackPause = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92d;
            /// </remarks>
            public static readonly FontIcon PlaybackPlay = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92e;
            /// </remarks>
            public static readonly FontIcon Print = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92f;
            /// </remarks>
            public static readonly FontIcon Redo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe930;
            /// </remarks>
            public static readonly FontIcon Refresh = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue930"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe931;
            /// </remarks>
            public static readonly FontIcon Reminders = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue931"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe932;
            /// </remarks>
            public static readonly FontIcon Save = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue932"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe933;
            /// </remarks>
            public static readonly FontIcon Search = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue933"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe934;
            /// </remarks>
            public static readonly FontIcon Settings = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue934"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe935;
            /// </remarks>
            public static readonly FontIcon Share2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue935"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe936;
            /// </remarks>
            public static readonly FontIcon Share = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue936"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe937;
            /// </remarks>
            public static readonly FontIcon ShoppingBag = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue937"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe938;
            /// </remarks>
            public static readonly FontIcon SliderControlsMinus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue938"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe939;
            /// </remarks>
            public static readonly FontIcon SliderControlsPlus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue939"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93a;
            /// </remarks>
            public static readonly FontIcon Smartphone = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93b;
            /// </remarks>
            public static readonly FontIcon SocialFbSq = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93c;
            /// </remarks>
            public static readonly FontIcon SocialFb = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93d;
            /// </remarks>
            public static readonly FontIcon SocialIgSq = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93e;
            /// </remarks>
            public static readonly FontIcon SocialIg = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93f;
            /// </remarks>
            public static readonly FontIcon SocialLiSq = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe940;
            /// </remarks>
            public static readonly FontIcon SocialLi = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue940"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe941;
            /// </remarks>
            public static readonly FontIcon SocialTwSq = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue941"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe942;
            /// </remarks>
            public static readonly FontIcon SocialTw = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue942"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe943;
            /// </remarks>
            public static readonly FontIcon SocialYtSq = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue943"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe944;
            /// </remarks>
            public static readonly FontIcon SocialYt = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue944"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe945;
            /// </remarks>
            public static readonly FontIcon SpeakerOff = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue945"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe946;
            /// </remarks>
            public static readonly FontIcon SpeakerOn = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue946"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe947;
            /// </remarks>
            public static readonly FontIcon Star = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue947"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe948;
            /// </remarks>
            public static readonly FontIcon Tools = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue948"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe949;
            /// </remarks>
            public static readonly FontIcon Undo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue949"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94a;
            /// </remarks>
            public static readonly FontIcon Unlocked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94b;
            /// </remarks>
            public static readonly FontIcon User = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94c;
            /// </remarks>
            public static readonly FontIcon Users = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94d;
            /// </remarks>
            public static readonly FontIcon VoiceMessage = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94e;
            /// </remarks>
            public static readonly FontIcon Wifi = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94e"
            };
            #endregion
        }
        #endregion
        #region Aero
        /// <summary>
        /// Old Aero Solutions icon font family
        /// </summary>
        public sealed class Aero
        {
            #region Font family name
            /// <summary>
            /// Style font family name contain icon definition
            /// </summary>
            public static readonly string FontNameStyle = "IconHoneywellFlightStyle";
            #endregion
            #region Font Value definition
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92a;
            /// </remarks>
            public static readonly FontIcon AcAtr = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92b;
            /// </remarks>
            public static readonly FontIcon AcBga = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92c;
            /// </remarks>
            public static readonly FontIcon AcDns = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92d;
            /// </remarks>
            public static readonly FontIcon AcDualprop = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92e;
            /// </remarks>
            public static readonly FontIcon AcGlider = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe92f;
            /// </remarks>
            public static readonly FontIcon AcHighwing = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue92f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe930;
            /// </remarks>
            public static readonly FontIcon AcLowwing = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue930"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe931;
            /// </remarks>
            public static readonly FontIcon AcProfile = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue931"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe932;
            /// </remarks>
            public static readonly FontIcon AcRight = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue932"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe933;
            /// </remarks>
            public static readonly FontIcon AcSettings = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue933"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe934;
            /// </remarks>
            public static readonly FontIcon AcUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue934"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe935;
            /// </remarks>
            public static readonly FontIcon AirportsDirectory = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue935"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe936;
            /// </remarks>
            public static readonly FontIcon AirportsNearby = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue936"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe937;
            /// </remarks>
            public static readonly FontIcon Airports = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue937"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe938;
            /// </remarks>
            public static readonly FontIcon CabinSeat = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue938"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe939;
            /// </remarks>
            public static readonly FontIcon Cabin = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue939"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93a;
            /// </remarks>
            public static readonly FontIcon Cleaning = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93b;
            /// </remarks>
            public static readonly FontIcon Eapis3 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93c;
            /// </remarks>
            public static readonly FontIcon EapisAlt = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93d;
            /// </remarks>
            public static readonly FontIcon Eapis = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93e;
            /// </remarks>
            public static readonly FontIcon Egi2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe93f;
            /// </remarks>
            public static readonly FontIcon Egi = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue93f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe940;
            /// </remarks>
            public static readonly FontIcon Fbo1 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue940"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe941;
            /// </remarks>
            public static readonly FontIcon Fbo2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue941"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe942;
            /// </remarks>
            public static readonly FontIcon Fbo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue942"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe943;
            /// </remarks>
            public static readonly FontIcon FlightAttendant = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue943"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe944;
            /// </remarks>
            public static readonly FontIcon FlightPlanDoc = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue944"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe945;
            /// </remarks>
            public static readonly FontIcon FlightPlanNew = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue945"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe946;
            /// </remarks>
            public static readonly FontIcon FlightPlan = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue946"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe947;
            /// </remarks>
            public static readonly FontIcon FlightScheduleAlt = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue947"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe948;
            /// </remarks>
            public static readonly FontIcon FlightSchedule = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue948"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe949;
            /// </remarks>
            public static readonly FontIcon Fuel = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue949"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94a;
            /// </remarks>
            public static readonly FontIcon Hangar = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94b;
            /// </remarks>
            public static readonly FontIcon Helicopter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94c;
            /// </remarks>
            public static readonly FontIcon IntlTrip = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94d;
            /// </remarks>
            public static readonly FontIcon Luggage = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94e;
            /// </remarks>
            public static readonly FontIcon Notams2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe94f;
            /// </remarks>
            public static readonly FontIcon Notams3 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue94f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe950;
            /// </remarks>
            public static readonly FontIcon Notams = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue950"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe951;
            /// </remarks>
            public static readonly FontIcon PilotCrushcap = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue951"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe952;
            /// </remarks>
            public static readonly FontIcon PlaneApproach1 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue952"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe953;
            /// </remarks>
            public static readonly FontIcon PlaneApproach2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue953"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe954;
            /// </remarks>
            public static readonly FontIcon PsngrBoarding = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue954"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe955;
            /// </remarks>
            public static readonly FontIcon PsngrDeboarding = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue955"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe956;
            /// </remarks>
            public static readonly FontIcon Ramp1 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue956"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe957;
            /// </remarks>
            public static readonly FontIcon Ramp2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue957"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe958;
            /// </remarks>
            public static readonly FontIcon Ramp3 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue958"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe959;
            /// </remarks>
            public static readonly FontIcon RunwayAnalysis1 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue959"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95a;
            /// </remarks>
            public static readonly FontIcon RunwayAnalysis2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95b;
            /// </remarks>
            public static readonly FontIcon RunwayAnalysis3 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95c;
            /// </remarks>
            public static readonly FontIcon Runway = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95d;
            /// </remarks>
            public static readonly FontIcon ScreenSeat = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95e;
            /// </remarks>
            public static readonly FontIcon SpeedIndicatorAir = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe95f;
            /// </remarks>
            public static readonly FontIcon SpeedIndicatorVertical = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue95f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe960;
            /// </remarks>
            public static readonly FontIcon SpeedIndicator = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue960"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe961;
            /// </remarks>
            public static readonly FontIcon TrackUpCentered = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue961"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe962;
            /// </remarks>
            public static readonly FontIcon TrackUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue962"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe963;
            /// </remarks>
            public static readonly FontIcon TripKitAdd = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue963"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe964;
            /// </remarks>
            public static readonly FontIcon TripKitRefresh = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue964"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe965;
            /// </remarks>
            public static readonly FontIcon TripKit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue965"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe966;
            /// </remarks>
            public static readonly FontIcon Uav = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue966"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe967;
            /// </remarks>
            public static readonly FontIcon Valance = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue967"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe968;
            /// </remarks>
            public static readonly FontIcon WeatherChart = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue968"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe969;
            /// </remarks>
            public static readonly FontIcon WheelChocks = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue969"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96a;
            /// </remarks>
            public static readonly FontIcon WindowDown = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96b;
            /// </remarks>
            public static readonly FontIcon WindowMid = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96c;
            /// </remarks>
            public static readonly FontIcon WindowUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96c"
            };
            #endregion
        }
        #endregion
        #region Building

        public sealed class Building
        {
            #region Font family name
            /// <summary>
            /// Style font family name contain icon definition
            /// </summary>
            public static readonly string FontNameStyle = "IconHoneywellBuildingsStyle";
            #endregion
            #region Font Value definition
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96d;
            /// </remarks>
            public static readonly FontIcon Add = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96e;
            /// </remarks>
            public static readonly FontIcon BadgeAlert = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe96f;
            /// </remarks>
            public static readonly FontIcon BadgeHelp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue96f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe970;
            /// </remarks>
            public static readonly FontIcon BadgeInfo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue970"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe971;
            /// </remarks>
            public static readonly FontIcon BadgeStop = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue971"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe972;
            /// </remarks>
            public static readonly FontIcon BadgeWarning = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue972"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe973;
            /// </remarks>
            public static readonly FontIcon BatteryEmpty = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue973"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe974;
            /// </remarks>
            public static readonly FontIcon BatteryFull = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue974"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe975;
            /// </remarks>
            public static readonly FontIcon BatteryLow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue975"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe976;
            /// </remarks>
            public static readonly FontIcon BatteryMid = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue976"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe977;
            /// </remarks>
            public static readonly FontIcon CalendarPath1 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue977"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea1b;
            /// </remarks>
            public static readonly FontIcon CalendarPath2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea1b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea1c;
            /// </remarks>
            public static readonly FontIcon CalendarPath3 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea1c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea1d;
            /// </remarks>
            public static readonly FontIcon CalendarPath4 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea1d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea1e;
            /// </remarks>
            public static readonly FontIcon CalendarPath5 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea1e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea1f;
            /// </remarks>
            public static readonly FontIcon CalendarPath6 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea1f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea20;
            /// </remarks>
            public static readonly FontIcon CalendarPath7 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea20"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea21;
            /// </remarks>
            public static readonly FontIcon CalendarPath8 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea21"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea22;
            /// </remarks>
            public static readonly FontIcon CalendarPath9 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea22"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea23;
            /// </remarks>
            public static readonly FontIcon CalendarPath10 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea23"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea24;
            /// </remarks>
            public static readonly FontIcon CalendarPath11 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea24"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea25;
            /// </remarks>
            public static readonly FontIcon CalendarPath12 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea25"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xea26;
            /// </remarks>
            public static readonly FontIcon CalendarPath13 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\uea26"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe978;
            /// </remarks>
            public static readonly FontIcon Camera = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue978"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe979;
            /// </remarks>
            public static readonly FontIcon CaretDown = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue979"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97a;
            /// </remarks>
            public static readonly FontIcon CaretLeft = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97b;
            /// </remarks>
            public static readonly FontIcon CaretRight = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97c;
            /// </remarks>
            public static readonly FontIcon CaretUp = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97d;
            /// </remarks>
            public static readonly FontIcon Check = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97e;
            /// </remarks>
            public static readonly FontIcon CloseCircled = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe97f;
            /// </remarks>
            public static readonly FontIcon Close = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue97f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe980;
            /// </remarks>
            public static readonly FontIcon CloudDownload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue980"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe981;
            /// </remarks>
            public static readonly FontIcon CloudUpload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue981"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe982;
            /// </remarks>
            public static readonly FontIcon Collapse = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue982"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe983;
            /// </remarks>
            public static readonly FontIcon CreditCard = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue983"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe984;
            /// </remarks>
            public static readonly FontIcon Dashboard = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue984"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe985;
            /// </remarks>
            public static readonly FontIcon Delete = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue985"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe986;
            /// </remarks>
            public static readonly FontIcon DocAdd = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue986"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe987;
            /// </remarks>
            public static readonly FontIcon DocAnnotate = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue987"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe988;
            /// </remarks>
            public static readonly FontIcon DocCertificate = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue988"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe989;
            /// </remarks>
            public static readonly FontIcon DocPdf = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue989"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98a;
            /// </remarks>
            public static readonly FontIcon DocPhoto = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98b;
            /// </remarks>
            public static readonly FontIcon DocProc = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98c;
            /// </remarks>
            public static readonly FontIcon DocSearch = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98d;
            /// </remarks>
            public static readonly FontIcon DocTest = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98e;
            /// </remarks>
            public static readonly FontIcon Document = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe98f;
            /// </remarks>
            public static readonly FontIcon EditCircled = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue98f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe990;
            /// </remarks>
            public static readonly FontIcon Edit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue990"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe991;
            /// </remarks>
            public static readonly FontIcon Email = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue991"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe992;
            /// </remarks>
            public static readonly FontIcon Expand = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue992"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe993;
            /// </remarks>
            public static readonly FontIcon Export = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue993"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe994;
            /// </remarks>
            public static readonly FontIcon FileDownload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue994"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe995;
            /// </remarks>
            public static readonly FontIcon FileUpload = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue995"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe996;
            /// </remarks>
            public static readonly FontIcon Filter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue996"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe997;
            /// </remarks>
            public static readonly FontIcon FlagIcon = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue997"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe998;
            /// </remarks>
            public static readonly FontIcon FolderMusic = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue998"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe999;
            /// </remarks>
            public static readonly FontIcon Folder = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue999"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99a;
            /// </remarks>
            public static readonly FontIcon FullscreenEnter = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99b;
            /// </remarks>
            public static readonly FontIcon FullscreenExit = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99c;
            /// </remarks>
            public static readonly FontIcon Globe = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99d;
            /// </remarks>
            public static readonly FontIcon Graph = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99e;
            /// </remarks>
            public static readonly FontIcon Home = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe99f;
            /// </remarks>
            public static readonly FontIcon Location = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue99f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a0;
            /// </remarks>
            public static readonly FontIcon Locked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a0"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a1;
            /// </remarks>
            public static readonly FontIcon Map = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a1"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a2;
            /// </remarks>
            public static readonly FontIcon MenuIcon = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a2"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a3;
            /// </remarks>
            public static readonly FontIcon Message = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a3"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a4;
            /// </remarks>
            public static readonly FontIcon Messages = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a4"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a5;
            /// </remarks>
            public static readonly FontIcon Modify = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a5"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a6;
            /// </remarks>
            public static readonly FontIcon MultipleDevices = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a6"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a7;
            /// </remarks>
            public static readonly FontIcon Music = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a7"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a8;
            /// </remarks>
            public static readonly FontIcon Notification = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a8"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9a9;
            /// </remarks>
            public static readonly FontIcon Paperclip = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9a9"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9aa;
            /// </remarks>
            public static readonly FontIcon Pc = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9aa"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ab;
            /// </remarks>
            public static readonly FontIcon Phone = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ab"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ac;
            /// </remarks>
            public static readonly FontIcon PlaybackPause = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ac"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ad;
            /// </remarks>
            public static readonly FontIcon PlaybackPlay = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ad"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ae;
            /// </remarks>
            public static readonly FontIcon PlaybackRec = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ae"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9af;
            /// </remarks>
            public static readonly FontIcon PlaybackStop = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9af"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b0;
            /// </remarks>
            public static readonly FontIcon Print = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b0"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b1;
            /// </remarks>
            public static readonly FontIcon Redo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b1"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b2;
            /// </remarks>
            public static readonly FontIcon Refresh = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b2"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b3;
            /// </remarks>
            public static readonly FontIcon Save = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b3"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b4;
            /// </remarks>
            public static readonly FontIcon Search = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b4"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b5;
            /// </remarks>
            public static readonly FontIcon Settings = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b5"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b6;
            /// </remarks>
            public static readonly FontIcon Share2 = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b6"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b7;
            /// </remarks>
            public static readonly FontIcon Share = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b7"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b8;
            /// </remarks>
            public static readonly FontIcon ShoppingBag = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b8"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9b9;
            /// </remarks>
            public static readonly FontIcon SliderControlsMinus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9b9"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ba;
            /// </remarks>
            public static readonly FontIcon SliderControlsPlus = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ba"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9bb;
            /// </remarks>
            public static readonly FontIcon Smartphone = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9bb"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9bc;
            /// </remarks>
            public static readonly FontIcon SocialFb = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9bc"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9bd;
            /// </remarks>
            public static readonly FontIcon SocialIg = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9bd"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9be;
            /// </remarks>
            public static readonly FontIcon SocialTw = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9be"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9bf;
            /// </remarks>
            public static readonly FontIcon SocialYt = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9bf"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c0;
            /// </remarks>
            public static readonly FontIcon SpeakerOff = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c0"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c1;
            /// </remarks>
            public static readonly FontIcon SpeakerOn = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c1"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c2;
            /// </remarks>
            public static readonly FontIcon Star = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c2"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c3;
            /// </remarks>
            public static readonly FontIcon Tag = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c3"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c4;
            /// </remarks>
            public static readonly FontIcon Timeline = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c4"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c5;
            /// </remarks>
            public static readonly FontIcon Tools = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c5"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c6;
            /// </remarks>
            public static readonly FontIcon Undo = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c6"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c7;
            /// </remarks>
            public static readonly FontIcon Unlocked = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c7"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c8;
            /// </remarks>
            public static readonly FontIcon UserFilled = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c8"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9c9;
            /// </remarks>
            public static readonly FontIcon User = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9c9"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9ca;
            /// </remarks>
            public static readonly FontIcon Voicemessages = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9ca"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe9cb;
            /// </remarks>
            public static readonly FontIcon Wifi = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue9cb"
            };
            #endregion
        }
        #endregion
        #region Weather

        public sealed class Weather
        {
            #region Font family name
            /// <summary>
            /// Style font family name contain icon definition
            /// </summary>
            public static readonly string FontNameStyle = "IconHoneywellWeatherStyled";
            #endregion
            #region Font Value definition
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe900;
            /// </remarks>
            public static readonly FontIcon Blowingsnow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue900"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe901;
            /// </remarks>
            public static readonly FontIcon Breezy = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue901"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe902;
            /// </remarks>
            public static readonly FontIcon Clear = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue902"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe903;
            /// </remarks>
            public static readonly FontIcon Clearnight = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue903"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe904;
            /// </remarks>
            public static readonly FontIcon Drizzle = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue904"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe905;
            /// </remarks>
            public static readonly FontIcon Fewbrokenclowds = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue905"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe906;
            /// </remarks>
            public static readonly FontIcon Fog = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue906"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe907;
            /// </remarks>
            public static readonly FontIcon Freezingdrizzle = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue907"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe908;
            /// </remarks>
            public static readonly FontIcon Freezingrain = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue908"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe909;
            /// </remarks>
            public static readonly FontIcon Funnelcloud = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue909"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90a;
            /// </remarks>
            public static readonly FontIcon Hail = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90b;
            /// </remarks>
            public static readonly FontIcon Haze = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90c;
            /// </remarks>
            public static readonly FontIcon Heavyfog = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90d;
            /// </remarks>
            public static readonly FontIcon Heavyrain = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90e;
            /// </remarks>
            public static readonly FontIcon Heavysnow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe90f;
            /// </remarks>
            public static readonly FontIcon Hot = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue90f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe910;
            /// </remarks>
            public static readonly FontIcon Hurricane = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue910"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe911;
            /// </remarks>
            public static readonly FontIcon Ice = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue911"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe912;
            /// </remarks>
            public static readonly FontIcon Icepellets = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue912"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe913;
            /// </remarks>
            public static readonly FontIcon Lightfog = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue913"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe914;
            /// </remarks>
            public static readonly FontIcon Lightrain = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue914"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe915;
            /// </remarks>
            public static readonly FontIcon Lightsnow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue915"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe916;
            /// </remarks>
            public static readonly FontIcon Mixrainfall = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue916"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe917;
            /// </remarks>
            public static readonly FontIcon Moderatefog = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue917"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe918;
            /// </remarks>
            public static readonly FontIcon Moderaterain = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue918"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe919;
            /// </remarks>
            public static readonly FontIcon Moderatesnow = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue919"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91a;
            /// </remarks>
            public static readonly FontIcon Na = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91a"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91b;
            /// </remarks>
            public static readonly FontIcon Noreport = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91b"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91c;
            /// </remarks>
            public static readonly FontIcon Overcast = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91c"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91d;
            /// </remarks>
            public static readonly FontIcon Rain = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91d"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91e;
            /// </remarks>
            public static readonly FontIcon Rainshowers = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91e"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe91f;
            /// </remarks>
            public static readonly FontIcon Sandustorm = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue91f"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe920;
            /// </remarks>
            public static readonly FontIcon Scatteredclouds = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue920"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe921;
            /// </remarks>
            public static readonly FontIcon Scatteredshowers = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue921"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe922;
            /// </remarks>
            public static readonly FontIcon Scatteredthunderstorm = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue922"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe923;
            /// </remarks>
            public static readonly FontIcon Smoke = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue923"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe924;
            /// </remarks>
            public static readonly FontIcon Snowshowers = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue924"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe925;
            /// </remarks>
            public static readonly FontIcon Sunrise = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue925"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe926;
            /// </remarks>
            public static readonly FontIcon Sunset = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue926"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe927;
            /// </remarks>
            public static readonly FontIcon Thunderstorm = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue927"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe928;
            /// </remarks>
            public static readonly FontIcon Tropicalstorm = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue928"
            };
            /// <summary>
            /// Value: " " 
            /// </summary>
            /// <remarks>
            /// &#xe929;
            /// </remarks>
            public static readonly FontIcon Water = new FontIcon
            {
                FontNameStyle = FontNameStyle,
                IconValue = "\ue929"
            };
            #endregion
        }
        #endregion

        #region TestIcon

        /// <summary>
        /// Unlike the font groups, it has no family name. Each field is a ResourceIcon built from
        /// one string passed to its constructor, and what that string resolves to is decided inside
        /// ResourceIcon, not here. The key need not match the field name: TestUcib is built with
        /// "BasicIcon". Each instance is created once, when the class is initialized before first
        /// use, and is then shared by every caller.
        /// </summary>
        public sealed class TestIcon
        {
            /// <summary>
            /// Camera manager icon 
            /// </summary>
            public static readonly ResourceIcon CameraManagerIcon = new ResourceIcon("CameraManagerIcon");
            /// <summary>
            /// Basic icon 
            /// </summary>
            public static readonly ResourceIcon TestUcib = new ResourceIcon("BasicIcon");
            /// <summary>
            /// Camera video icon
            /// </summary>
            public static readonly ResourceIcon VideoIcon = new ResourceIcon("VideoIcon");

            /// <summary>
            /// The key passed here equals the field name, as with CameraManagerIcon and VideoIcon.
            /// Renaming the field leaves the key unchanged, because only the literal string reaches
            /// ResourceIcon.
            /// </summary>
            public static readonly ResourceIcon MaintenanceIcon = new ResourceIcon("MaintenanceIcon");
            /// <summary>
            /// Editing this literal changes what ResourceIcon receives, while callers keep
            /// referring to the same ReportIcon field and need no change.
            /// </summary>
            public static readonly ResourceIcon ReportIcon = new ResourceIcon("ReportIcon");
            /// <summary>
            /// None of these initializers reads another field of the class, so their textual order
            /// does not change the values they produce, unlike the font groups where FontNameStyle
            /// must come first.
            /// </summary>
            public static readonly ResourceIcon SecurityIcon = new ResourceIcon("SecurityIcon");


        }



        #endregion

    }
}
