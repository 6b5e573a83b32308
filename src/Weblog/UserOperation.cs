/*
 * Defines named integer codes for user actions and program events, such as registration, buying,
 * repair, erasing, settings clicks and push messages. Every member has an explicit value, so the
 * order of members does not set the numbers, and a cast to int yields exactly the code written
 * here. The file holds no logic, only these constants.
 */
namespace DllWrapper.Weblog
{
    /// <summary>
    /// The underlying type is int because none is declared. Values are not sequential, so a new
    /// member needs its own explicit number, or it takes the previous member's value plus one.
    /// </summary>
    public enum UserOperation
    {
        /// <summary>
        /// At -1 this lies below every other code, so it can mark that no operation applies; note
        /// that default(UserOperation) is 0, which is not this member.
        /// </summary>
        USER_OPERATION_NONE = -1,
        USER_OPERATION_REGIST = 10000,//用户注册ios
        USER_OPERATION_REGIST_SUCCEED = 10003,//用户注册成功
        USER_OPERATION_REGIST_FAILED = 10004,//用户注册失败
        USER_OPERATION_BUY = 10017,//order
        USER_OPERATION_STARTUP = 10201,//ios套件启动
        USER_OPERATION_EXIT = 10202,//ios套件退出
        USER_OPERATION_FACEBOOK = 10018,//points used to facebook like
        USER_OPERATION_SHARE = 10019,//points used to share
        USER_OPERATION_RESET = 17004,//用户忘记密码
        USER_OPERATION_INSTALL_ITUNES = 11101,//安装Itunes
        USER_OPERATION_DELETE_ITUNESCDB = 11100,//系统库恢复(不能完成, 用户强制操作)（03系列）
        USER_OPERATION_CHECK_ITUNES = 11001,//用户检查电脑是否安装了itunes
        USER_OPERATION_ENTER_MARKET_LINK = 10205, //进入管理界面
        USER_OPERATION_EXIT_MARKET_DIALOG = 10207, //退出管理界面
        USER_OPERATION_ENTER_RECOVER_MODE = 10903,//进入恢复模式
        USER_OPERATION_ENTER_RECOVER_MODE_SUCCESS = 16039,//进入恢复态成功
        USER_OPERATION_EXIT_RECOVERY_MODE = 10904,//退出恢复模式
        USER_OPERATION_EXIT_RECOVERY_MODE_SUCCESS = 10041,//退出恢复态成功
        USER_OPERATION_LAUNCH_SERVICE = 10273,//启动服务

        //IOS-10700~10900
        USER_OPERATION_IOS_IS_NORMAL = 10711,//ios检查设备是否正常
        USER_OPERATION_ENTER_DOWNLOAD_PAGE = 10712,//ios进入下载界面
        USER_OPERATION_BACKUP_ADVANCE_REPAIR = 16066,//ios备份重要文件(高级修复)
        USER_OPERATION_BACKUP_IOS = 10713,//ios备份重要文件(04系列)
        USER_OPERATION_FRIMWARE_MATCH = 16047, //ios系统完全匹配
        USER_OPERATION_FRIMWARE_MISMATCH = 16047, //ios系统不匹配
        USER_OPERATION_CHECK_FIRMWARE = 10714,//checkfirmware
        USER_OPERATION_REPAIR_SUCCESS = 10715,//usb修复成功
        USER_OPERATION_REPAIR_FAIL = 10716,//usb修复失败
        USER_OPERATION_IMPORT_FIRMWARE = 10717,//导入固件
        USER_OPERATION_BEGIN_DOWNLOAD_FIRMWARE = 10718,//开始下载固件
        USER_OPERATION_DEVICE_MODE_BEFORE_REPAIR = 10721,//dfu

        //eraser
        USER_OPERATION_START_ERASER = 11300,//执行普通擦除
        USER_OPERATION_STOP_ERASER = 11301,//停止普通擦除
        USER_OPERATION_START_ERASE_SYSTEMSETTINGS = 11302,//执行擦除全部内容和设置
        USER_OPERATION_START_ADVANCEERASER = 11303,//执行高级擦除
        USER_OPERATION_STOP_ADVANCEERASER = 11304,//停止高级擦除
        USER_OPERATION_ERASERDATA_SUCCEED = 11305,//数据被擦除
        USER_OPERATION_ERASERDATA_FAILED = 11306,//数据擦除失败

        //USBRescue
        USER_OPERATION_CONNECT_SUCCESS = 16012, //USB连接成功
        USER_OPERATION_DEVICE_INFOMATION = 16014, //USB主界面手机信息
        
        //设置界面相关
        USER_OPERATION_SETTING_THEMES_BLUE = 16017,
        USER_OPERATION_SETTING_THEMES_GREEN = 16018,
        USER_OPERATION_SETTING_THEMES_PURPLE = 16019,
        USER_OPERATION_SETTING_LANGUAGE_DE = 16020,
        USER_OPERATION_SETTING_LANGUAGE_CN = 16021,
        USER_OPERATION_SETTING_LANGUAGE_TW = 16022,
        USER_OPERATION_SETTING_LANGUAGE_US = 16023,
        USER_OPERATION_SETTING_LANGUAGE_JP = 16024,
        USER_OPERATION_SETTING_LANGUAGE_ES = 16025,
        USER_OPERATION_SETTING_LANGUAGE_FR = 16026,
        USER_OPERATION_SETTING_LANGUAGE_RU = 16027,
        USER_OPERATION_SETTING_HELP = 16028, //点击手机修复帮助按钮
        USER_OPERATION_SETTING_UPDATES = 16029, //检查更新按钮
        USER_OPERATION_SETTING_FEEDBACK = 16030, //点击“反馈”按钮
        USER_OPERATION_SETTING_ABOUT = 16031, //点击“关于” 按钮
        USER_OPERATION_SETTING_REGISITER = 16032, //点击“注册” 按钮
        USER_OPERATION_SETTING_UPGRADEPRO = 16033, //升级专业版
        
        //push
        USER_OPERATION_PUSH_ICAREFONE_OPEN = 17001,//icarefone启动时push
        USER_OPERATION_PUSH_ICAREFONE_CLOSE = 17002,//icarefone正常退出时push
        USER_OPERATION_PUSH_ICAREFONE_DOWNLOAD = 17003,//下载游戏push
    }
}
