/*
 * Holds the placement and display settings for one partition on a map: which map, line, panel and
 * partition it refers to, its layer, position and size, visibility flags, zoom, font values and
 * flashing. Every property is a plain get/set over a private field, so no range or consistency
 * check happens here and any int, including negative values, is kept as given. The four IDs start
 * at 0, while the display fields start from fixed values in their initializers. [Serializable]
 * lets field-based serializers persist the private fields, so their names are part of the stored
 * form.
 */
using System;

namespace Integration.Business.Intrument.Entity
{
    //线路分区图
    [Serializable]
    public class InfoProsys_MapPartitions
    {
        /// <summary>
        /// MapID, LineID, PanelID and PartitionID together pick the map and partition; nothing here
        /// checks that the combination exists or is unique.
        /// </summary>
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

        private int _PartitionID;
        /// <summary>
        /// 分区
        /// </summary>
        public int PartitionID
        {
            get { return _PartitionID; }
            set { _PartitionID = value; }
        }

        /// <summary>
        /// ZOrder has no initializer, like ZLeft and ZTop, so a fresh instance sits on layer 0 at
        /// position 0,0 until these are set.
        /// </summary>
        private int _ZOrder;
        /// <summary>
        /// 图像层
        /// </summary>
        public int ZOrder
        {
            get { return _ZOrder; }
            set { _ZOrder = value; }
        }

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
        /// Width and height start at 0 while AutoSize starts true; the setters do not recompute
        /// width or height when AutoSize changes, or the reverse.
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
        /// 是否显示分区名称
        /// </summary>
        public bool ShowCaption
        {
            get { return _ShowCaption; }
            set { _ShowCaption = value; }
        }

        /// <summary>
        /// For partitions the defaults show state and hide caption and icon; the zone map instead
        /// shows the icon, hides state and flashes, so code that treats the map classes alike
        /// cannot rely on matching defaults.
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
        /// ZoomValue starts at 100 and accepts any int; no clamp stops 0 or negative values.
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

        /// <summary>
        /// The font fields start from fixed values (charset 1, color -16777208, height -11, size 8,
        /// pitch and style 0) that the other map classes repeat; FontHeight and FontSize are stored
        /// separately and nothing here keeps them consistent.
        /// </summary>
        private int _FontCharset = 1;
        /// <summary>
        /// 文字区域设置
        /// </summary>
        public int FontCharset
        {
            get { return _FontCharset; }
            set { _FontCharset = value; }
        }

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
        /// Flashing starts false for partitions, unlike the zone map where it starts true.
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
