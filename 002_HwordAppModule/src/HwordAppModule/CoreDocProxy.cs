namespace HwordAppModule
{
    public enum SelectionType
    {
        SELECTION_NONE = 200,				//	没有选区
        SELECTION_SHAPE = 201,				//	图形选区
        SELECTION_TABLE = 202,				//	表格选区 
        SELECTION_ROWS = 203,				//	行选区 
        SELECTION_COLUMNS = 204,			//	列选区
        SELECTION_CELLS = 205,				//	单元格选区
        SELECTION_TEXTS = 206,				//	文字选区
        SELECTION_MULTI = 207,				//	多重选择
        SELECTION_BLOCK_TEXTS = 208,		//	块选文字
        SELECTION_PICTURE = 209,			//	图像选区
        SELECTION_CHART = 210,				//	图表选区
        SELECTION_INSERT_OBJECT = 211,		//	对象选区
        SELECTION_LINKED_OBJECT = 212,		//	链接对象选区
        SELECTION_HORIZONTAL_LINE = 213,	//  选中的为横线
        SELECTION_TEXTBOX_AND_TABLE = 214,	//  文本框和表格是同一个图形类型，但是需要分别处理
        SELECTION_FRAME = 236,				//  浮动式文本框选区
        SELECTION_NOT_PRIMITIVE = 237,		//	对于FillImage、PlugObject、OleObject、EquObject，其图形类型都是CShape
    }

    public enum StoryType
    {
        STORY_TYPE_MAINTEXT = 0,		// 《主文档》
        STORY_TYPE_HEADERFOOTERS = 1,	// 《页眉页脚》
        STORY_TYPE_COMMENTS = 2,		// 《批注》
        STORY_TYPE_ENDNOTES = 3,		// 《尾注》
        STORY_TYPE_FOOTNOTES = 4,		// 《注脚》
        STORY_TYPE_BODY_TEXTFRAMES = 5,	// 《主文档中的文本框》
        STORY_TYPE_HEADER_TEXTFRAMES = 6,// 《页眉页脚中的文本框》
        STORY_TYPE_TASK = 7,			// 《任务窗格中的文本编辑》
        STORY_TYPE_DOC_PARTS = 8,		// 《文档部件(如：文本库)》
        STORY_TYPE_NONE = 9
    };

    public enum UserInfo
    {
        UserName = 0,
        Manager = 1,
        Company = 2,
    }

    public enum ParameterType
    {
        None = -1,
        UIIndex = 0,
        DrawShapeHandler = 1,				/*	绘制图形笔 保存类型为 CScribbleProperty*/
        CharShapeHandler = 2,				/*	字符图形 保存类型为 CIChPropertyHandler */
        ColorSchemeCurrentDoc = 3,			/*	当前文档的配色方案 保存类型为 CShlColorScheme 或 CIColorScheme */

        FillColor = 4,						/*	默认的填充颜色 保存类型为 CShlColor */
        OutlineColor = 5,					/*	默认的轮廓颜色 保存类型为 CShlColor */
        ShapeShadowFillColor = 6,			    /*	默认的阴影颜色 保存类型为 CShlColor*/ 
        ShapeGlowFillColor = 7,                 /* 默认的发光颜色 */
        ShapeStyle = 8,						/*	形状样式 保存类型为 CShlShapePreset*/
        ShapeGradation = 9,					/*	渐变 保存类型为 CShlPresetGradientBrushs*/
        ShapeTextureBrush = 10,				/*	纹理 保存类型为 CShlPresetTextureBrushs */
        ShapeHatchBrush = 11,				/*	图案 保存类型为 CShlPresetHatchBrushs */
        ShapeBounds = 12,					/*	图形大小和位置最近一次的值 保存类型为CShapeBounds*/
        DashStyle = 13,						/*	图形的轮廓线型实线还是虚线 保存类型为CShlDashStyle*/
        Arrow = 14,							/*	直线和箭头属性 保存类型为 CShlArrow */
        ShapeShadow = 15,					/*	图形阴影属性 保存类型为 CShlShadow */
        ShapeReflection = 16,				/*	图形倒影属性 保存类型为 CShlReflection */
        ShapeGlow = 17,						/*	图形发光属性 保存类型为 CShlGlow*/
        ShapeSoftEdge = 18,					/*	图形柔化边缘属性 保存类型为 CShlSoftEdge*/
        FillOverlay = 19,					/*	平铺方式 保存类型为 CShlTileFlipFlags*/
        ShapeBevel = 20,					/*	图形棱台属性 保存类型为CShlShapeBevel */
        ShapeRotation3D = 21,				/*	图形3维旋转属性 保存类型为 CShlShapeRotation3D*/
        TextStyle,							/*	艺术字样式 保存类型为 CShlWordArt3dPreset*/	
        TextOutlineColor,					/*	文字轮廓颜色 保存类型为 CShlColor*/
        TextFillColor,						/*	文字填充颜色预置选择 保存类型为 CShlColor*/
        TextShadowFillColor,			    /*	文字阴影颜色 保存类型为 CShlColor */
        TextGlowFillColor,                  /* 文字发光颜色 */
        TextGradation,						/*	文字渐变预置选择保存类型为 CShlPresetGradientBrushs*/
        TextOutlineStyle,					/*	文字轮廓类型 保存类型为 CShlWordArt3DOutline*/
        TextOutlineWidth,					/*	文字轮廓宽度  保存类型为 int*/
        TextOutlineAlpha,					/*	文字轮廓的透明度 保存类型为 int*/
        TextShadowWorkspace,				/*	文字阴影预置选择 保存类型为 CShlShadow */	
        TextGlowWorkspace,
        TextReflectionWorkspace,			/*	文字倒影预置选择 保存类型为 CShlReflection*/
        PictureRecolor = 34,				/*  图片着色的默认属性*/
        PictureBrightness = 35,			    /*  图片亮度的默认属性*/
        PictureContrast = 36,				/*  图片对比度 的默认属性*/
        BackgroundStyle = 37,                  /* 文档背景样式 */
        Theme = 38,
        ColorScheme = 39,
        TableFillBackgroundColor = 40,
        TableBorderColor = 41,
        TableDashStyle = 42,
        CharBullet = 43,
        NumberBullet = 44,
        ChartSet = 45,
        ChartValueAxisSet = 46,
        ChartCategoryAxisSet = 47,
        ChartDateAxisSet = 48,
        ChartSeriesSet = 49,
        ChartLegendSet = 50,
        ChartDataLabelSet = 51,                 /* 图表数据标志*/
        ChartOutlineColor = 52,
        ChartShapeColor = 53,
        ChartShapeLineThickness = 54,
        ChartFillBrush = 55,		//预设画刷
        ChartSolidBrush = 56,		//纯色
        ChartGradientPresetBrush = 57,	//预设渐变
        ShapeGradientBrush = 58,	//自定义渐变
        ChartRecentBrush = 59,	//最近用过的图形属性
        ChartRecentPen = 60,
        ChartDefaultBrush = 61,	//插入图元时的默认属性
        ChartDefaultPen = 62,
        ChartEffects = 63,		//效果
        BackgroundFill = 64,			/**背景填充的子菜单添加几个项*/
        BackgroundFillColor = 65,
        BackgroundFillPatternForegroundColor = 66,	//背景样式前景色
        BackgroundFillPatternBackgroundColor = 67,	//背景样式背景色
        ChartHatchBrush = 68,
        ChartShapeShadowFillColor = 69,     /* 图表阴影*/
        ChartShapeGlowFillColor = 70,       /* 图表发光*/
        TextEffectHandler = 71,             /* 文字效果只有一个菜单 */
        ChartTrendline = 72,    /* 趋势线 */
        ChartErrorBar = 73,     /* 误差线 */
    }

    public enum MouseHandlerType
    {
        DefaultMouseHandler, //<默认鼠标handler
        ScribbleShapeCreator, //<绘制图形
        AutoShapeCreator, //<绘制自动图形
        ShapeSelector, //<图形选择
        TableCreator, //<绘制表格
        TableDeleter, //<删除表格
        HighLightHandler, //<荧光笔
        ShapeCopyHandler, //<图形复制
        PictureCreator, //<绘制图片
        SmartSearchPenHandler = 9, //<智能搜索笔
        MButtonHandler, //按中间键的滚动处理	
        MButtonHandlerALL, //上，下，左，右
        MButtonHandlerVER, //上，下
        MButtonHandlerHOR, //左，右 
    };
}
