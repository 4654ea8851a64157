namespace Torrolor.LANVATRA.DeviceCommunication.Model
{
    /// <summary>
    /// PTZ命令
    /// </summary>
    public enum PTZCmd
    {
        /// <summary>
        /// 刷子开
        /// </summary>
        PTZ_CMD_BRUSHON = 0x0a01,
        /// <summary>
        /// 刷子关
        /// </summary>
        PTZ_CMD_BRUSHOFF = 0x0a02,
        /// <summary>
        /// 灯开
        /// </summary>
        PTZ_CMD_LIGHTON = 0x0B01,
        /// <summary>
        /// 灯关
        /// </summary>
        PTZ_CMD_LIGHTOFF = 0x0B02,
        /// <summary>
        /// 激光灯开
        /// </summary>
        PTZ_LASER_OPEN = 0x0d01,
        /// <summary>
        /// 激光灯关
        /// </summary>
        PTZ_LASER_CLOSE = 0x0d02,


        /// <summary>
        /// 变倍-拉伸
        /// </summary>
        PTZ_CMD_ZOOMIN = 0x0302,
        /// <summary>
        /// 变倍-缩短
        /// </summary>
        PTZ_CMD_ZOOMOUT = 0x0304,


        /// <summary>
        /// 聚焦-向近
        /// </summary>
        PTZ_CMD_FOCUSNEAR = 0x0202,
        /// <summary>
        /// 聚焦-向远
        /// </summary>
        PTZ_CMD_FOCUSFAR = 0x0204,

        /// <summary>
        /// 球机的PTZ停止
        /// </summary>
        PTZ_CMD_STOP = 0x0901,

        /// <summary>
        /// 球机的右转
        /// </summary>
        PTZ_CMD_PANRIGHT = 0x0502,
        /// <summary>
        /// 球机的左转
        /// </summary>
        PTZ_CMD_PANLEFT = 0x0504,

        /// <summary>
        /// 球机的左上
        /// </summary>
        PTZ_CMD_PANLEFT_UP = 0x0702,


        /// <summary>
        /// 球机的左下
        /// </summary>
        PTZ_CMD_PANLEFT_DOWN = 0x0704,

        /// <summary>
        /// 球机的右上
        /// </summary>
        PTZ_CMD_PANRIGHT_UP = 0x0802,

        /// <summary>
        /// 球机的右下
        /// </summary>
        PTZ_CMD_PANRIGHT_DOWN = 0x0804,

        /// <summary>
        /// 球机的上
        /// </summary>
        PTZ_CMD_TILTUP = 0x0402,
        /// <summary>
        /// 球机的下
        /// </summary>
        PTZ_CMD_TILTDOWN = 0x0404,

        /// <summary>
        /// 加热开
        /// </summary>
        PTZ_CMD_HEATON = 0xC01,
        /// <summary>
        /// 加热关
        /// </summary>
        PTZ_CMD_HEATOFF = 0xC02,


        /// <summary>
        /// 变倍放大停止
        /// </summary>
        PTZ_CMD_ENLARGESTOP = 0x0301,

        /// <summary>
        /// 变倍缩小停止
        /// </summary>
        PTZ_CMD_SHRINKSTOP = 0x0303,

        /// <summary>
        /// 聚焦近停止
        /// </summary>
        PTZ_CMD_FOCUSNEAR_STOP = 0x0201,

        /// <summary>
        /// 聚焦远停止
        /// </summary>
        PTZ_CMD_FOCUSFAR_STOP = 0x0203,

        /// <summary>
        /// PTZ的光圈缩小停止
        /// </summary>
        PTZ_CMD_IRISSTOP = 0x0101,
        /// <summary>
        /// PTZ的光圈缩小
        /// </summary>
        PTZ_CMD_IRISOFF = 0x0102,
        /// <summary>
        /// PTZ的光圈放大
        /// </summary>
        PTZ_CMD_IRISON = 0x0104,
        /// <summary>
        /// PTZ的光圈放大停止
        /// </summary>
        PTZ_CMD_IRISON_STOP = 0x0103,

        /// <summary>
        /// 球机的PTZ清晰度自动引导
        /// </summary>
        PTZ_CMD_FOCUSAUTO = 0x020b,

        /// <summary>
        /// 焦点向近调整(有步长)
        /// </summary>
        PTZ_CMD_FOCUSNEAR_WITHSTEP = 0x020C,

        /// <summary>
        /// 焦点向远调整(有步长)
        /// </summary>
        PTZ_CMD_FOCUSFAR_WITHSTEP = 0x020D,

        /// <summary>
        /// 自动刷刮霜
        /// </summary>
        PTZ_CMD_AUTOBRUSH = 0x0a03,

        /// <summary>
        /// PTZ复位
        /// </summary>
        PTZ_CMD_PTRESET = 0x1801,
        /// <summary>
        /// These values are device command codes, not ordinal positions, so none may be renumbered.
        /// The high byte groups a function, for example 0x02xx for focus, 0x03xx for zoom and
        /// 0x01xx for iris. Within zoom, focus and iris, each movement has a paired stop one below
        /// it: ZOOMIN 0x0302 stops with 0x0301, and ZOOMOUT 0x0304 stops with 0x0303. This entry,
        /// 0x0207, shows that an odd low byte does not always mean stop, so the pairing cannot be
        /// derived from parity. HEATON is written as 0xC01, which is the same as 0x0C01.
        /// </summary>
        PTZ_CMD_FOCUSSTART = 0x0207, // 启用自动聚焦

        // 调用方的其它写法（别名）
        PTZ_FOCUS_OUT = PTZ_CMD_FOCUSFAR,
        PTZ_ZOOM_IN = PTZ_CMD_ZOOMIN,
        PTZ_ZOOM_OUT = PTZ_CMD_ZOOMOUT,
    };

    /// <summary>
    /// 云台命令
    /// </summary>
    public enum PtzDirection
    {
        /// <summary>
        /// 球机的上
        /// </summary>
        IMOS_MW_PTZ_CMD_TILTUP,
        /// <summary>
        /// 球机的下
        /// </summary>
        IMOS_MW_PTZ_CMD_TILTDOWN,
        /// <summary>
        /// 球机的右转
        /// </summary>
        IMOS_MW_PTZ_CMD_PANRIGHT,
        /// <summary>
        /// 球机的左转
        /// </summary>
        IMOS_MW_PTZ_CMD_PANLEFT,
        /// <summary>
        /// 球机的PTZ停止
        /// </summary>
        IMOS_MW_PTZ_CMD_STOP,

    }
    /// <summary>
    /// Members have no explicit values, so they are numbered 0 to 4 in declaration order: ZOOMIN is
    /// 0 and STOP is 4. Inserting or reordering entries changes every stored or transmitted number,
    /// and these values do not match the PTZCmd codes for the same actions.
    /// </summary>
    public enum ZoomFocusCommand
    {
        /// <summary>
        /// Value 0. This differs from PTZCmd.PTZ_CMD_ZOOMIN, which is 0x0302, so the two enums
        /// cannot be cast into each other.
        /// </summary>
        IMOS_MW_PTZ_CMD_ZOOMIN,
        /// <summary>
        /// Value 1.
        /// </summary>
        IMOS_MW_PTZ_CMD_ZOOMOUT,

        /// <summary>
        /// Value 2.
        /// </summary>
        IMOS_MW_PTZ_CMD_FOCUSNEAR,
        /// <summary>
        /// Value 3.
        /// </summary>
        IMOS_MW_PTZ_CMD_FOCUSFAR,
        /// <summary>
        /// Value 4. A separate member from PtzDirection's STOP, which is also 4 but belongs to a
        /// different enum type.
        /// </summary>
        IMOS_MW_PTZ_CMD_STOP

    }
    /// <summary>
    /// Implicitly numbered 0 to 3: BRUSHON 0, BRUSHOFF 1, LIGHTON 2, LIGHTOFF 3. These are not the
    /// PTZCmd hardware codes 0x0a01, 0x0a02, 0x0B01 and 0x0B02, so any mapping between the two must
    /// be explicit, and the order must stay fixed.
    /// </summary>
    public enum PtzOthers
    {
        /// <summary>
        /// 刷子开
        /// </summary>
        IMOS_MW_PTZ_CMD_BRUSHON,
        /// <summary>
        /// 刷子关
        /// </summary>
        IMOS_MW_PTZ_CMD_BRUSHOFF,

        /// <summary>
        /// 灯开
        /// </summary>
        IMOS_MW_PTZ_CMD_LIGHTON,
        /// <summary>
        /// 灯关
        /// </summary>
        IMOS_MW_PTZ_CMD_LIGHTOFF


    }


    /// <summary>
    /// 图像增加方向
    /// </summary>
    public enum MIRROR_MODE
    {

        /// <summary>
        /// 不做图像增加
        /// </summary>
        IMOS_MW_MIRROR_MODE_NONE,
        /// <summary>
        /// 垂直翻转 
        /// </summary>
        IMOS_MW_MIRROR_MODE_FLIP,
        /// <summary>
        /// 水平镜像
        /// </summary>
        IMOS_MW_MIRROR_MODE_MIRROR,
        /// <summary>
        /// 先垂直翻转，再水平翻转
        /// </summary>
        IMOS_MW_MIRROR_MODE_FLIP_MIRROR,
        /// <summary>
        /// 顺时针图像旋转90度	
        /// </summary>
        IMOS_MW_MIRROR_MODE_ROTATE_CLOCKWISE
    }



    /// <summary>
    /// 预置的场景ID
    /// </summary>
    public enum SCENEID
    {
        /// <summary>
        /// 用户自定义模式
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_CUSTOM,
        /// <summary>
        /// 室内场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_INDOOR,
        /// <summary>
        /// 常规场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_COMMON,
        /// <summary>
        /// 套牌车场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_PLATE,
        /// <summary>
        /// 星光场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_STARLIGHT,
        /// <summary>
        /// 物体场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_OBJECTIVE,
        /// <summary>
        /// 高灵敏度场景
        /// </summary>
        IMOS_MW_IPC_SCENE_TYPE_HIGHSENSITIVE,
    }
}
