/*
 * Pairs a list of resource key names with a matching list of icon text strings held in static
 * readonly fields. Names yields the keys as literals, and Values yields the field contents. Both
 * are lazy and keep the same order, so the item at a given position in one sequence belongs with
 * the item at that position in the other. Each sequence has 72 entries, and a caller can zip them
 * into a key-to-string mapping. Apart from those readonly fields, the class holds no state.
 */
using System;
using System.Collections.Generic;

namespace Honeywell.Style.Resources
{
    /// <summary>
    /// The attribute has no message and no error flag, so any use of this class still compiles but
    /// raises a compiler warning.
    /// </summary>
    [Obsolete]
    public sealed class IcoMoon
    {
        /// <summary>
        /// Returns all key names in the Icomoon resource dictionary
        /// </summary>
        public static IEnumerable<string> Names()
        {
            // The iterator body runs only as the caller enumerates it. Each new enumeration starts
            // over here, and this entry is position 0, paired with the first value that Values
            // yields.
            yield return "IconError";
            yield return "IconYoutube";
            yield return "IconWeibo";
            // Position 3. Names().ElementAt(3) returns this key, and Values().ElementAt(3) returns
            // the IconFacebook field, because both lists keep the same order.
            yield return "IconFacebook";
            yield return "IconLinkedin";
            yield return "IconTwitter";
            yield return "IconInstagram";
            yield return "IconWarning";
            yield return "IconSuccess";
            yield return "IconLight";
            yield return "IconFilter";
            yield return "IconCamera";
            yield return "IconGlobe";
            yield return "IconMap";
            yield return "IconPrint";
            yield return "IconAttach";
            yield return "IconCreditCard";
            yield return "IconSmartPhone";
            // Each literal spells the name of one static field below. Renaming a field does not
            // change this string, so both must be edited together to keep each key equal to its
            // field name.
            yield return "IconMultipleDevices";
            yield return "IconWeather";
            yield return "IconReload";
            yield return "IconExitFullScreen";
            yield return "IconFullScreen";
            yield return "IconUp";
            yield return "IconPlus";
            yield return "IconDown";
            yield return "IconMinus";
            yield return "IconFullBattery";
            yield return "IconMedBattery";
            yield return "IconLowBattery";
            yield return "IconNoBattery";
            yield return "IconReminder";
            yield return "IconSpeakerOff";
            yield return "IconSpeakerOn";
            yield return "IconUnlocked";
            yield return "IconLocked";
            // The pairing depends only on position. A new key inserted here but not at the same
            // place in Values would shift every later pair out of step.
            yield return "IconVm";
            yield return "IconDownload";
            yield return "IconUpload";
            yield return "IconSend";
            yield return "IconSave";
            yield return "IconAlert";
            yield return "IconWifi";
            yield return "IconUsers";
            yield return "IconUser";
            yield return "IconTools";
            yield return "IconEmail";
            yield return "IconLocation";
            yield return "IconNotification";
            yield return "IconHelp";
            yield return "IconStar";
            yield return "IconMessages";
            yield return "IconShop";
            yield return "IconHome";
            yield return "IconDocument";
            yield return "IconFlag";
            yield return "IconPause";
            yield return "IconPlay";
            // Position 58. IconCalendar is also the 59th item yielded by Values, which confirms
            // that the two lists still line up this far down.
            yield return "IconCalendar";
            yield return "IconSettings";
            yield return "IconInfo";
            yield return "IconDelete";
            yield return "IconShare";
            yield return "IconCaratUp";
            yield return "IconCaratDown";
            yield return "IconCaratLeft";
            yield return "IconCaratRight";
            yield return "IconEdit";
            yield return "IconMagnify";
            yield return "IconCheck";
            yield return "IconClose";
            // The last key, at position 71, makes 72 in all. Values ends with the matching field
            // at the same position.
            yield return "IconMenu";
        }

        /// <summary>
        /// Returns all value comparisons in the Icomoon resource dictionary
        /// </summary>
        public static IEnumerable<string> Values()
        {
            // Reading a static field triggers the type's static initialization first. The
            // initializers declared further down have therefore already run, and each yielded
            // value is a set string, even though the fields appear after this method.
            yield return IconError;
            yield return IconYoutube;
            yield return IconWeibo;
            yield return IconFacebook;
            yield return IconLinkedin;
            yield return IconTwitter;
            yield return IconInstagram;
            yield return IconWarning;
            yield return IconSuccess;
            yield return IconLight;
            yield return IconFilter;
            yield return IconCamera;
            yield return IconGlobe;
            yield return IconMap;
            yield return IconPrint;
            yield return IconAttach;
            yield return IconCreditCard;
            yield return IconSmartPhone;
            yield return IconMultipleDevices;
            // Like Names, this iterator is lazy and unbuffered. Every enumeration reads the fields
            // again, and because they are readonly, the same strings come back each time.
            yield return IconWeather;
            yield return IconReload;
            yield return IconExitFullScreen;
            yield return IconFullScreen;
            yield return IconUp;
            yield return IconPlus;
            yield return IconDown;
            yield return IconMinus;
            yield return IconFullBattery;
            yield return IconMedBattery;
            yield return IconLowBattery;
            yield return IconNoBattery;
            yield return IconReminder;
            yield return IconSpeakerOff;
            yield return IconSpeakerOn;
            yield return IconUnlocked;
            yield return IconLocked;
            yield return IconVm;
            yield return IconDownload;
            yield return IconUpload;
            yield return IconSend;
            yield return IconSave;
            yield return IconAlert;
            yield return IconWifi;
            yield return IconUsers;
            yield return IconUser;
            yield return IconTools;
            yield return IconEmail;
            yield return IconLocation;
            yield return IconNotification;
            yield return IconHelp;
            yield return IconStar;
            yield return IconMessages;
            yield return IconShop;
            yield return IconHome;
            yield return IconDocument;
            yield return IconFlag;
            yield return IconPause;
            yield return IconPlay;
            // Position 58, the counterpart of the "IconCalendar" key in Names.
            yield return IconCalendar;
            yield return IconSettings;
            yield return IconInfo;
            yield return IconDelete;
            yield return IconShare;
            yield return IconCaratUp;
            yield return IconCaratDown;
            yield return IconCaratLeft;
            yield return IconCaratRight;
            yield return IconEdit;
            yield return IconMagnify;
            yield return IconCheck;
            yield return IconClose;
            // Position 71, the counterpart of the final "IconMenu" key in Names.
            yield return IconMenu;
        }

        /// <summary>
        /// IconError
        /// </summary>
        public static readonly string IconError = "\ue900";

        /// <summary>
        /// IconYoutube
        /// </summary>
        public static readonly string IconYoutube = "\ue901";

        /// <summary>
        /// IconWeibo
        /// </summary>
        public static readonly string IconWeibo = "\ue902";

        /// <summary>
        /// IconFacebook
        /// </summary>
        public static readonly string IconFacebook = "\ue903";

        /// <summary>
        /// IconLinkedin
        /// </summary>
        public static readonly string IconLinkedin = "\ue904";

        /// <summary>
        /// IconTwitter
        /// </summary>
        public static readonly string IconTwitter = "\ue905";

        /// <summary>
        /// IconInstagram
        /// </summary>
        public static readonly string IconInstagram = "\ue906";

        /// <summary>
        /// IconWarning
        /// </summary>
        public static readonly string IconWarning = "\ue907";

        /// <summary>
        /// IconSuccess
        /// </summary>
        public static readonly string IconSuccess = "\ue908";

        /// <summary>
        /// IconLight
        /// </summary>
        public static readonly string IconLight = "\ue909";

        /// <summary>
        /// IconFilter
        /// </summary>
        public static readonly string IconFilter = "\ue90a";

        /// <summary>
        /// IconCamera
        /// </summary>
        public static readonly string IconCamera = "\ue90b";

        /// <summary>
        /// IconGlobe
        /// </summary>
        public static readonly string IconGlobe = "\ue90c";

        /// <summary>
        /// IconMap
        /// </summary>
        public static readonly string IconMap = "\ue90d";

        /// <summary>
        /// IconPrint
        /// </summary>
        public static readonly string IconPrint = "\ue90e";

        /// <summary>
        /// IconAttach
        /// </summary>
        public static readonly string IconAttach = "\ue90f";

        /// <summary>
        /// IconCreditCard
        /// </summary>
        public static readonly string IconCreditCard = "\ue910";

        /// <summary>
        /// IconSmartPhone
        /// </summary>
        public static readonly string IconSmartPhone = "\ue911";

        /// <summary>
        /// IconMultipleDevices
        /// </summary>
        public static readonly string IconMultipleDevices = "\ue912";

        /// <summary>
        /// IconWeather
        /// </summary>
        public static readonly string IconWeather = "\ue913";

        /// <summary>
        /// IconReload
        /// </summary>
        public static readonly string IconReload = "\ue914";

        /// <summary>
        /// IconExitFullScreen
        /// </summary>
        public static readonly string IconExitFullScreen = "\ue915";

        /// <summary>
        /// IconFullScreen
        /// </summary>
        public static readonly string IconFullScreen = "\ue916";

        /// <summary>
        /// IconUp
        /// </summary>
        public static readonly string IconUp = "\ue917";

        /// <summary>
        /// IconPlus
        /// </summary>
        public static readonly string IconPlus = "\ue918";

        /// <summary>
        /// IconDown
        /// </summary>
        public static readonly string IconDown = "\ue919";

        /// <summary>
        /// IconMinus
        /// </summary>
        public static readonly string IconMinus = "\ue91a";

        /// <summary>
        /// IconFullBattery
        /// </summary>
        public static readonly string IconFullBattery = "\ue91b";

        /// <summary>
        /// IconMedBattery
        /// </summary>
        public static readonly string IconMedBattery = "\ue91c";

        /// <summary>
        /// IconLowBattery
        /// </summary>
        public static readonly string IconLowBattery = "\ue91d";

        /// <summary>
        /// IconNoBattery
        /// </summary>
        public static readonly string IconNoBattery = "\ue91e";

        /// <summary>
        /// IconReminder
        /// </summary>
        public static readonly string IconReminder = "\ue91f";

        /// <summary>
        /// IconSpeakerOff
        /// </summary>
        public static readonly string IconSpeakerOff = "\ue920";

        /// <summary>
        /// IconSpeakerOn
        /// </summary>
        public static readonly string IconSpeakerOn = "\ue921";

        /// <summary>
        /// IconUnlocked
        /// </summary>
        public static readonly string IconUnlocked = "\ue922";

        /// <summary>
        /// IconLocked
        /// </summary>
        public static readonly string IconLocked = "\ue923";

        /// <summary>
        /// IconVm
        /// </summary>
        public static readonly string IconVm = "\ue924";

        /// <summary>
        /// IconDownload
        /// </summary>
        public static readonly string IconDownload = "\ue925";

        /// <summary>
        /// IconUpload
        /// </summary>
        public static readonly string IconUpload = "\ue926";

        /// <summary>
        /// IconSend
        /// </summary>
        public static readonly string IconSend = "\ue927";

        /// <summary>
        /// IconSave
        /// </summary>
        public static readonly string IconSave = "\ue928";

        /// <summary>
        /// IconAlert
        /// </summary>
        public static readonly string IconAlert = "\ue929";

        /// <summary>
        /// IconWifi
        /// </summary>
        public static readonly string IconWifi = "\ue92a";

        /// <summary>
        /// IconUsers
        /// </summary>
        public static readonly string IconUsers = "\ue92b";

        /// <summary>
        /// IconUser
        /// </summary>
        public static readonly string IconUser = "\ue92c";

        /// <summary>
        /// IconTools
        /// </summary>
        public static readonly string IconTools = "\ue92d";

        /// <summary>
        /// IconEmail
        /// </summary>
        public static readonly string IconEmail = "\ue92e";

        /// <summary>
        /// IconLocation
        /// </summary>
        public static readonly string IconLocation = "\ue92f";

        /// <summary>
        /// IconNotification
        /// </summary>
        public static readonly string IconNotification = "\ue930";

        /// <summary>
        /// IconHelp
        /// </summary>
        public static readonly string IconHelp = "\ue931";

        /// <summary>
        /// IconStar
        /// </summary>
        public static readonly string IconStar = "\ue932";

        /// <summary>
        /// IconMessages
        /// </summary>
        public static readonly string IconMessages = "\ue933";

        /// <summary>
        /// IconShop
        /// </summary>
        public static readonly string IconShop = "\ue934";

        /// <summary>
        /// IconHome
        /// </summary>
        public static readonly string IconHome = "\ue935";

        /// <summary>
        /// IconDocument
        /// </summary>
        public static readonly string IconDocument = "\ue936";

        /// <summary>
        /// IconFlag
        /// </summary>
        public static readonly string IconFlag = "\ue937";

        /// <summary>
        /// IconPause
        /// </summary>
        public static readonly string IconPause = "\ue938";

        /// <summary>
        /// IconPlay
        /// </summary>
        public static readonly string IconPlay = "\ue939";

        /// <summary>
        /// IconCalendar
        /// </summary>
        public static readonly string IconCalendar = "\ue93a";

        /// <summary>
        /// IconSettings
        /// </summary>
        public static readonly string IconSettings = "\ue93b";

        /// <summary>
        /// IconInfo
        /// </summary>
        public static readonly string IconInfo = "\ue93c";

        /// <summary>
        /// IconDelete
        /// </summary>
        public static readonly string IconDelete = "\ue93d";

        /// <summary>
        /// IconShare
        /// </summary>
        public static readonly string IconShare = "\ue93e";

        /// <summary>
        /// IconCaratUp
        /// </summary>
        public static readonly string IconCaratUp = "\ue93f";

        /// <summary>
        /// IconCaratDown
        /// </summary>
        public static readonly string IconCaratDown = "\ue940";

        /// <summary>
        /// IconCaratLeft
        /// </summary>
        public static readonly string IconCaratLeft = "\ue941";

        /// <summary>
        /// IconCaratRight
        /// </summary>
        public static readonly string IconCaratRight = "\ue942";

        /// <summary>
        /// IconEdit
        /// </summary>
        public static readonly string IconEdit = "\ue943";

        /// <summary>
        /// IconMagnify
        /// </summary>
        public static readonly string IconMagnify = "\ue944";

        /// <summary>
        /// IconCheck
        /// </summary>
        public static readonly string IconCheck = "\ue945";

        /// <summary>
        /// IconClose
        /// </summary>
        public static readonly string IconClose = "\ue946";

        /// <summary>
        /// IconMenu
        /// </summary>
        public static readonly string IconMenu = "\ue947";
    }
}
