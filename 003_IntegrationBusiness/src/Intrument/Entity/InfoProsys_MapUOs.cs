/*
 * Holds placement and display settings for one UO on a map, keyed by MapID, LineID, PanelID and
 * UOID. Like the other map classes, it stores layer, position, size, visibility flags, zoom, font
 * and flashing values through pass-through properties with no validation. Its flag defaults match
 * InfoProsys_MapPartitions (state shown, caption and icon hidden, not flashing) rather than the
 * trouble and zone maps. [Serializable] lets runtime serializers persist it; field-based ones
 * write the private field names, which must stay stable for stored data to load.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    //密码键盘图
    [Serializable]
    public class InfoProsys_MapUOs
    {
        private int _MapID;
        /// <summary>
        /// 地图ID
        /// </summary>
        public int MapID
        {
            get { return _MapID; }
            set { _MapID = value; }
        }

        private int _LineID;
        /// <summary>
        /// 线路ID
        /// </summary>
        public int LineID
        {
            get { return _LineID; }
            set { _LineID = value; }
        }

        private int _PanelID;
        /// <summary>
        /// 主机ID
        /// </summary>
        public int PanelID
        {
            get { return _PanelID; }
            set { _PanelID = value; }
        }

        /// <summary>
        /// UOID, like the other IDs, starts at 0; nothing here bounds it or checks it against
        /// UOCount on InfoProsys_Panels.
        /// </summary>
        private int _UOID;
        /// <summary>
        /// 密码键盘ID
        /// </summary>
        public int UOID
        {
            get { return _UOID; }
            set { _UOID = value; }
        }

        private int _ZOrder;
        /// <summary>
        /// 图像层
        /// </summary>
        public int ZOrder
        {
            get { return _ZOrder; }
            set { _ZOrder = value; }
        }

        /// <summary>
        /// ZLeft and ZTop are plain ints with no origin or range rule in this class; both read 0
        /// until set.
        /// </summary>
        private int _ZLeft;
        /// <summary>
        /// 横坐标
        /// </summary>
        public int ZLeft
        {
            get { return _ZLeft; }
            set { _ZLeft = value; }
        }

        private int _ZTop;
        /// <summary>
        /// 纵坐标
        /// </summary>
        public int ZTop
        {
            get { return _ZTop; }
            set { _ZTop = value; }
        }

        /// <summary>
        /// AutoSize is true by default, and ZWidth and ZHeight stay 0 unless something assigns
        /// them; the setters do not derive one value from another.
        /// </summary>
        private int _ZWidth = 0;
        /// <summary>
        /// 图像宽度
        /// </summary>
        public int ZWidth
        {
            get { return _ZWidth; }
            set { _ZWidth = value; }
        }

        private int _ZHeight = 0;
        /// <summary>
        /// 图像高度
        /// </summary>
        public int ZHeight
        {
            get { return _ZHeight; }
            set { _ZHeight = value; }
        }

        private bool _AutoSize = true;
        /// <summary>
        /// 是否自动调整大小
        /// </summary>
        public bool AutoSize
        {
            get { return _AutoSize; }
            set { _AutoSize = value; }
        }

        private bool _ShowCaption = false;
        /// <summary>
        /// 是否显示名称
        /// </summary>
        public bool ShowCaption
        {
            get { return _ShowCaption; }
            set { _ShowCaption = value; }
        }

        /// <summary>
        /// ShowState is true and ShowICON false by default, so a new instance shows state but no
        /// icon.
        /// </summary>
        private bool _ShowState = true;
        /// <summary>
        /// 是否显示状态
        /// </summary>
        public bool ShowState
        {
            get { return _ShowState; }
            set { _ShowState = value; }
        }

        private bool _ShowICON = false;
        /// <summary>
        /// 是否显示图标
        /// </summary>
        public bool ShowICON
        {
            get { return _ShowICON; }
            set { _ShowICON = value; }
        }

        /// <summary>
        /// ZoomValue starts at 100; setting 0 or a negative number is accepted as is.
        /// </summary>
        private int _ZoomValue = 100;
        /// <summary>
        /// 放大比例
        /// </summary>
        public int ZoomValue
        {
            get { return _ZoomValue; }
            set { _ZoomValue = value; }
        }

        private int _FontCharset = 1;
        /// <summary>
        /// 文字区域设置
        /// </summary>
        public int FontCharset
        {
            get { return _FontCharset; }
            set { _FontCharset = value; }
        }

        /// <summary>
        /// Same font defaults as the other map classes; FontCharset, FontColor, FontPitch and
        /// FontStyle are raw ints with no enum or check here, so any int is accepted.
        /// </summary>
        private int _FontColor = -16777208;
        /// <summary>
        /// 文字颜色
        /// </summary>
        public int FontColor
        {
            get { return _FontColor; }
            set { _FontColor = value; }
        }

        private int _FontHeight = -11;
        /// <summary>
        /// 文字高度
        /// </summary>
        public int FontHeight
        {
            get { return _FontHeight; }
            set { _FontHeight = value; }
        }

        private string _FontName = "MS Sans Serif";
        /// <summary>
        /// 字体名称
        /// </summary>
        public string FontName
        {
            get { return _FontName; }
            set { _FontName = value; }
        }

        private int _FontPitch = 0;
        /// <summary>
        /// 文字间距
        /// </summary>
        public int FontPitch
        {
            get { return _FontPitch; }
            set { _FontPitch = value; }
        }

        private int _FontSize = 8;
        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }

        private int _FontStyle = 0;
        /// <summary>
        /// 字体样式
        /// </summary>
        public int FontStyle
        {
            get { return _FontStyle; }
            set { _FontStyle = value; }
        }

        /// <summary>
        /// Flashing starts false for this map type.
        /// </summary>
        private bool _Flashing = false;
        /// <summary>
        /// 是否闪烁
        /// </summary>
        public bool Flashing
        {
            get { return _Flashing; }
            set { _Flashing = value; }
        }
    }
}
