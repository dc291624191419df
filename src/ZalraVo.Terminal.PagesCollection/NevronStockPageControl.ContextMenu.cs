/*
 * Builds the right-click menus for the stock chart page: one main chart menu and four smaller
 * menus for drawn shapes, alerts, trade lines and indicators. CreateContextMenu first runs the
 * base version. It then creates each item through CreateMenuItem with a header key, an optional
 * icon, a click handler and optional shortcut text, nests items into submenus, and fills the
 * top-level ContextMenu fields. Most items are also recorded with their header key in the shared
 * _lstMiH list. Drawing items all share MiAddObjectClick and carry their ShapeType in Tag. The
 * method ends by wiring Closed handlers on the four smaller menus and the chart control's
 * right-click event, then calls InitMenuIcons.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.DataModel;
using ZalraVo.Terminal.PagesCollection.Shared;
using ZalraVo.Terminal.Settings;
using ZalraVo.Terminal.Settings.Templates;
using ShapeTemplates = ZalraVo.Terminal.Settings.Templates.ShapeTemplates;
using ZalraVo.Terminal.WPFNevronChart.API;
using ZalraVo.Terminal.WPFNevronChart.Model;
using ZalraVo.Terminal.WPFNevronChart.Shapes;
using WPFLocalizeExtension.Extensions;

namespace ZalraVo.Terminal.PagesCollection
{
    public sealed partial class NevronStockPageControl : GraphPageControl<EasyPairBar, IStockChart>
    {
        #region Methods

        /// <summary>
        /// Each call assigns new MenuItem and ContextMenu instances to every field it touches,
        /// replacing the earlier ones, while _lstMiH is only appended to in this method. _miOpen is
        /// placed first in the main menu but is not assigned here, so it must already hold an item
        /// by then. Items are created first and attached afterwards. The order of the Items.Add
        /// calls, not the order of creation, sets what the user sees: for example, _miChartType is
        /// created near the top but only filled near the end.
        /// </summary>
        protected override void CreateContextMenu()
        {
            // TryFindResource yields null when the key is not found, and the as cast yields null
            // for a resource of another type, so disabledButtonStyle may be null. It is passed
            // only to the two undo items and to the delete-indicator-window item.
            var disabledButtonStyle = TryFindResource("ImageStyleDisabledButton") as Style;
            // The base call runs after the style lookup and before any item below. Anything it
            // sets up, including whatever it leaves in _lstMiH, is in place before these entries
            // are appended.
            base.CreateContextMenu();
            // Click Operations
            _miMainTradeOperation = CreateMenuItem(string.Empty, null, MiOrderDialogOnClick, false, null, true, "_miMainTradeOperation");

            // Trading
            _miTrading = CreateMenuItem("trading");
            // Each entry pairs an item with the exact key it was created with. Some items get no
            // entry: those built with an empty header (_miMainTradeOperation,
            // _miLimitTradeOperation, _miStopTradeOperation, _miIndicatorProperties), the two
            // alert items, and _miShapeProperties. A new item needs its own Add here to be
            // included in whatever reads _lstMiH.
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miTrading, Header = "trading" });

            // The limit and stop items start with an empty header, so their visible text is not
            // set by this method. They share MiOrderDialogOnClick with _miMainTradeOperation and
            // _miNewOrder2, so the handler has only the sender to tell the four apart.
            _miLimitTradeOperation = CreateMenuItem(string.Empty, null, MiOrderDialogOnClick);
            _miStopTradeOperation = CreateMenuItem(string.Empty, null, MiOrderDialogOnClick);
            // The bid and ask alert items are two separate MenuItem instances built from identical
            // arguments: same key "alert", same icon, same handler. Only the field each one lands
            // in differs.
            _miAddAlertBid = CreateMenuItem("alert", StringsResources.Icons.bell_16x16_green_plus.ToBitmapSource(), MiAddAlertOnClick);
            _miAddAlertAsk = CreateMenuItem("alert", StringsResources.Icons.bell_16x16_green_plus.ToBitmapSource(), MiAddAlertOnClick);
            _miNewOrder2 = CreateMenuItem("newOrder", StringsResources.Icons.icon_neworder.ToBitmapSource(), MiOrderDialogOnClick, false, "F9");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miNewOrder2, Header = "newOrder" });

            // The trading submenu shows limit, stop, bid alert and ask alert, then a separator,
            // then new order, in exactly this Add order.
            _miTrading.Items.Add(_miLimitTradeOperation);
            _miTrading.Items.Add(_miStopTradeOperation);
            _miTrading.Items.Add(_miAddAlertBid);
            _miTrading.Items.Add(_miAddAlertAsk);
            _miTrading.Items.Add(new Separator());
            _miTrading.Items.Add(_miNewOrder2);

            // One Click Trading
            _miOneClickTradingMainItem = CreateMenuItem("tradingMode");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miOneClickTradingMainItem, Header = "tradingMode" });

            // The three trading-mode items pass true as the fourth argument and share
            // MiOctModeOnClick. No Tag is set on them, so the handler can tell confirm, one-click
            // and double-click apart only by which instance raised the click.
            _miConfirmTradeRequest = CreateMenuItem("confirmTradeRequest", null, MiOctModeOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miConfirmTradeRequest, Header = "confirmTradeRequest" });

            _miOneClickTrading = CreateMenuItem("oneClickTrading", null, MiOctModeOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miOneClickTrading, Header = "oneClickTrading" });

            _miDoubleClickTrading = CreateMenuItem("doubleClickTrading", null, MiOctModeOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miDoubleClickTrading, Header = "doubleClickTrading" });

            // The trading-mode submenu lists confirm, one-click and double-click in this order.
            _miOneClickTradingMainItem.Items.Add(_miConfirmTradeRequest);
            _miOneClickTradingMainItem.Items.Add(_miOneClickTrading);
            _miOneClickTradingMainItem.Items.Add(_miDoubleClickTrading);

            // ChartType
            _miChartType = CreateMenuItem("chartType");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miChartType, Header = "chartType" });

            // The Alt+1 to Alt+4 texts follow the order bar, candle, line, area. This is also the
            // order in which the items are added to _miChartType further down, so reordering one
            // without the other puts the shortcut hints out of sequence.
            _miBarChart = CreateMenuItem("barChart", StringsResources.Icons.icon_BarChart.ToBitmapSource(), MiBarChartOnClick, true, "Alt+1");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miBarChart, Header = "barChart" });

            _miCandleSticks = CreateMenuItem("candleChart", StringsResources.Icons.icon_StockChart.ToBitmapSource(), MiCandleChartOnClick, true, "Alt+2");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miCandleSticks, Header = "candleChart" });

            _miLineChart = CreateMenuItem("lineChart", StringsResources.Icons.icon_LineChart.ToBitmapSource(), MiLineChartOnClick, true, "Alt+3");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miLineChart, Header = "lineChart" });

            _miAreaChart = CreateMenuItem("areaChart", null, MiAreaChartOnClick, true, "Alt+4");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAreaChart, Header = "areaChart" });

            // Indicators
            _miLoadIndicator = CreateMenuItem("loadIndicator");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miLoadIndicator, Header = "loadIndicator" });

            _miIndicatorsList = CreateMenuItem("indicatorsList", null, MiIndicatorsListOnClick, false, "Ctrl+I");
            // IsEnabled is copied from IsIndicatorsExist once, while the menu is built. It does
            // not follow later additions or removals of indicators unless it is assigned again.
            _miIndicatorsList.IsEnabled = IsIndicatorsExist;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miIndicatorsList, Header = "indicatorsList" });

            // Draw Object
            _miAddObject = CreateMenuItem("objectAdd");
            // This item and the six group items below (lines, channels, fibonacci, gann, shapes,
            // arrows) have no click handler; they only hold submenus. Each submenu is filled after
            // its children are built.
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddObject, Header = "objectAdd" });

            // Line Objects
            _miAddLineObjects = CreateMenuItem("lines");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddLineObjects, Header = "lines" });

            _miAddChannelsObjects = CreateMenuItem("channels");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddChannelsObjects, Header = "channels" });

            _miAddFibonacciObjects = CreateMenuItem("fibonacci");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciObjects, Header = "fibonacci" });

            _miAddGannObjects = CreateMenuItem("gann");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddGannObjects, Header = "gann" });

            _miAddShapeObjects = CreateMenuItem("shapes", StringsResources.Icons.obj_shapes.ToBitmapSource());
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddShapeObjects, Header = "shapes" });

            _miAddArrowObjects = CreateMenuItem("arrows");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddArrowObjects, Header = "arrows" });

            _miAddVerticalLine = CreateMenuItem("verticalLine", StringsResources.Icons.draw_vertical_line.ToBitmapSource(), MiAddObjectClick);
            // All drawing items share MiAddObjectClick. The ShapeTemplates.ShapeType placed in Tag
            // is the only per-item data set here, so it is the value that distinguishes them for
            // that handler. A drawing item added without a Tag carries none.
            _miAddVerticalLine.Tag = ShapeTemplates.ShapeType.VerticalLine;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddVerticalLine, Header = "verticalLine" });

            _miAddHorizontalLine = CreateMenuItem("horizontalLine", StringsResources.Icons.draw_horizontal_line.ToBitmapSource(), MiAddObjectClick);
            _miAddHorizontalLine.Tag = ShapeTemplates.ShapeType.HorizontalLine;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddHorizontalLine, Header = "horizontalLine" });

            _miAddTrendLine = CreateMenuItem("trendline", StringsResources.Icons.draw_trendline.ToBitmapSource(), MiAddObjectClick);
            _miAddTrendLine.Tag = ShapeTemplates.ShapeType.TrendLine;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddTrendLine, Header = "trendline" });

            _miAddTrendLineByAngle = CreateMenuItem("trendlineByAngle", null, MiAddObjectClick);
            _miAddTrendLineByAngle.Tag = ShapeTemplates.ShapeType.TrendLineByAngle;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddTrendLineByAngle, Header = "trendlineByAngle" });

            // The lines submenu shows vertical, horizontal, trend line and trend line by angle, in
            // this order.
            _miAddLineObjects.Items.Add(_miAddVerticalLine);
            _miAddLineObjects.Items.Add(_miAddHorizontalLine);

            _miAddLineObjects.Items.Add(_miAddTrendLine);
            _miAddLineObjects.Items.Add(_miAddTrendLineByAngle);

            // The key "fibonacci" is used twice, for the Fibonacci group and for this channel
            // item. _lstMiH therefore holds two entries with that header, each pointing at a
            // different item.
            _miAddFibonacciChannel = CreateMenuItem("fibonacci", null, MiAddObjectClick);
            _miAddFibonacciChannel.Tag = ShapeTemplates.ShapeType.FibonacciChannel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciChannel, Header = "fibonacci" });

            _miAddLinearRegressionChannel = CreateMenuItem("linearRegression", null, MiAddObjectClick);
            _miAddLinearRegressionChannel.Tag = ShapeTemplates.ShapeType.LinearRegressionChannel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddLinearRegressionChannel, Header = "linearRegression" });

            _miAddEquidistantChannel = CreateMenuItem("equidistant", null, MiAddObjectClick);
            _miAddEquidistantChannel.Tag = ShapeTemplates.ShapeType.EquidistantChannel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddEquidistantChannel, Header = "equidistant" });

            _miAddStandardDeviationChannel = CreateMenuItem("standardDeviation", null, MiAddObjectClick);
            _miAddStandardDeviationChannel.Tag = ShapeTemplates.ShapeType.StandardDeviationChannel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddStandardDeviationChannel, Header = "standardDeviation" });

            // The channels submenu holds four items: Fibonacci, linear regression, equidistant and
            // standard deviation.
            _miAddChannelsObjects.Items.Add(_miAddFibonacciChannel);
            _miAddChannelsObjects.Items.Add(_miAddLinearRegressionChannel);
            _miAddChannelsObjects.Items.Add(_miAddEquidistantChannel);
            _miAddChannelsObjects.Items.Add(_miAddStandardDeviationChannel);

            _miAddFibonacciRetracement = CreateMenuItem("retracement", null, MiAddObjectClick);
            _miAddFibonacciRetracement.Tag = ShapeTemplates.ShapeType.FibonacciRetracement;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciRetracement, Header = "retracement" });

            _miAddFibonacciTimeZones = CreateMenuItem("timeZones", null, MiAddObjectClick);
            _miAddFibonacciTimeZones.Tag = ShapeTemplates.ShapeType.FibonacciTimeZones;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciTimeZones, Header = "timeZones" });

            _miAddFibonacciFan = CreateMenuItem("fan", null, MiAddObjectClick);
            _miAddFibonacciFan.Tag = ShapeTemplates.ShapeType.FibonacciFan;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciFan, Header = "fan" });

            _miAddFibonacciArcs = CreateMenuItem("arcs", null, MiAddObjectClick);
            _miAddFibonacciArcs.Tag = ShapeTemplates.ShapeType.FibonacciArcs;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciArcs, Header = "arcs" });

            _miAddFibonacciExpansion = CreateMenuItem("expansion", null, MiAddObjectClick);
            _miAddFibonacciExpansion.Tag = ShapeTemplates.ShapeType.FibonacciExpansion;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddFibonacciExpansion, Header = "expansion" });

            // The Fibonacci submenu holds five items: retracement, time zones, fan, arcs and
            // expansion.
            _miAddFibonacciObjects.Items.Add(_miAddFibonacciRetracement);
            _miAddFibonacciObjects.Items.Add(_miAddFibonacciTimeZones);
            _miAddFibonacciObjects.Items.Add(_miAddFibonacciFan);
            _miAddFibonacciObjects.Items.Add(_miAddFibonacciArcs);
            _miAddFibonacciObjects.Items.Add(_miAddFibonacciExpansion);

            _miAddGannLine = CreateMenuItem("gannLine", null, MiAddObjectClick);
            _miAddGannLine.Tag = ShapeTemplates.ShapeType.GannLine;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddGannLine, Header = "gannLine" });

            _miAddGannFan = CreateMenuItem("gannFan", null, MiAddObjectClick);
            _miAddGannFan.Tag = ShapeTemplates.ShapeType.GannFan;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddGannFan, Header = "gannFan" });

            _miAddGannGrid = CreateMenuItem("gannGrid", null, MiAddObjectClick);
            _miAddGannGrid.Tag = ShapeTemplates.ShapeType.GannGrid;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddGannGrid, Header = "gannGrid" });

            // The Gann submenu holds line, fan and grid.
            _miAddGannObjects.Items.Add(_miAddGannLine);
            _miAddGannObjects.Items.Add(_miAddGannFan);
            _miAddGannObjects.Items.Add(_miAddGannGrid);

            _miAddRectangle = CreateMenuItem("rectangle", StringsResources.Icons.obj_rectangle.ToBitmapSource(), MiAddObjectClick);
            _miAddRectangle.Tag = ShapeTemplates.ShapeType.Rectangle;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddRectangle, Header = "rectangle" });

            _miAddTriangle = CreateMenuItem("triangle", StringsResources.Icons.obj_triangle.ToBitmapSource(), MiAddObjectClick);
            _miAddTriangle.Tag = ShapeTemplates.ShapeType.Triangle;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddTriangle, Header = "triangle" });

            _miAddEllipse = CreateMenuItem("ellipse", StringsResources.Icons.obj_ellipse.ToBitmapSource(), MiAddObjectClick);
            _miAddEllipse.Tag = ShapeTemplates.ShapeType.Ellipse;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddEllipse, Header = "ellipse" });

            // The shapes submenu holds rectangle, triangle and ellipse, each with its own icon.
            _miAddShapeObjects.Items.Add(_miAddRectangle);
            _miAddShapeObjects.Items.Add(_miAddTriangle);
            _miAddShapeObjects.Items.Add(_miAddEllipse);


            _miAddThumbsUp = CreateMenuItem("thumbsUp", null, MiAddObjectClick);
            _miAddThumbsUp.Tag = ShapeTemplates.ShapeType.ThumbsUp;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddThumbsUp, Header = "thumbsUp" });

            _miAddThumbsDown = CreateMenuItem("thumbsDown", null, MiAddObjectClick);
            _miAddThumbsDown.Tag = ShapeTemplates.ShapeType.ThumbsDown;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddThumbsDown, Header = "thumbsDown" });

            _miAddArrowUp = CreateMenuItem("arrowUp", null, MiAddObjectClick);
            _miAddArrowUp.Tag = ShapeTemplates.ShapeType.ArrowUp;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddArrowUp, Header = "arrowUp" });

            _miAddArrowDown = CreateMenuItem("arrowDown", null, MiAddObjectClick);
            _miAddArrowDown.Tag = ShapeTemplates.ShapeType.ArrowDown;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddArrowDown, Header = "arrowDown" });

            _miAddStopSign = CreateMenuItem("stopSign", null, MiAddObjectClick);
            _miAddStopSign.Tag = ShapeTemplates.ShapeType.StopSign;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddStopSign, Header = "stopSign" });

            _miAddCheckSign = CreateMenuItem("checkSign", null, MiAddObjectClick);
            _miAddCheckSign.Tag = ShapeTemplates.ShapeType.CheckSign;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddCheckSign, Header = "checkSign" });

            _miAddLeftPriceLabel = CreateMenuItem("leftPriceLabel", StringsResources.Icons.icon_arrow_LeftPrice.ToBitmapSource(), MiAddObjectClick);
            _miAddLeftPriceLabel.Tag = ShapeTemplates.ShapeType.LeftPriceLabel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddLeftPriceLabel, Header = "leftPriceLabel" });

            _miAddRightPriceLabel = CreateMenuItem("rightPriceLabel", StringsResources.Icons.icon_arrow_RightPrice.ToBitmapSource(), MiAddObjectClick);
            _miAddRightPriceLabel.Tag = ShapeTemplates.ShapeType.RightPriceLabel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddRightPriceLabel, Header = "rightPriceLabel" });

            // Delete-all-arrows sits in the arrows submenu but has its own handler,
            // MiDeleteAllArrows, and no Tag. It is the one item there not routed through
            // MiAddObjectClick.
            _miDeleteAllArrows = CreateMenuItem("deleteAllArrows", null, MiDeleteAllArrows);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miDeleteAllArrows, Header = "deleteAllArrows" });

            // The arrows submenu lists thumbs, arrows, signs and the two price labels, with
            // delete-all last after the eight drawing items.
            _miAddArrowObjects.Items.Add(_miAddThumbsUp);
            _miAddArrowObjects.Items.Add(_miAddThumbsDown);
            _miAddArrowObjects.Items.Add(_miAddArrowUp);
            _miAddArrowObjects.Items.Add(_miAddArrowDown);
            _miAddArrowObjects.Items.Add(_miAddStopSign);
            _miAddArrowObjects.Items.Add(_miAddCheckSign);
            _miAddArrowObjects.Items.Add(_miAddLeftPriceLabel);
            _miAddArrowObjects.Items.Add(_miAddRightPriceLabel);
            _miAddArrowObjects.Items.Add(_miDeleteAllArrows);

            _miAddText = CreateMenuItem("text", null, MiAddObjectClick);
            _miAddText.Tag = ShapeTemplates.ShapeType.Text;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddText, Header = "text" });

            _miAddTextLabel = CreateMenuItem("textLabel", StringsResources.Icons.obj_textLabel.ToBitmapSource(), MiAddObjectClick);
            _miAddTextLabel.Tag = ShapeTemplates.ShapeType.TextLabel;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddTextLabel, Header = "textLabel" });

            _miAddAndrewsPitchfork = CreateMenuItem("andrewsPitchfork", StringsResources.Icons.obj_textLabel.ToBitmapSource(), MiAddObjectClick);
            _miAddAndrewsPitchfork.Tag = ShapeTemplates.ShapeType.AndrewsPitchfork;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddAndrewsPitchfork, Header = "andrewsPitchfork" });

            _miAddCycleLines = CreateMenuItem("cycleLines", StringsResources.Icons.obj_textLabel.ToBitmapSource(), MiAddObjectClick);
            _miAddCycleLines.Tag = ShapeTemplates.ShapeType.CycleLines;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAddCycleLines, Header = "cycleLines" });

            // A WPF element can have only one logical parent. The undo item in the Add Object
            // submenu is therefore a second instance, built with the same arguments as
            // _miShapeUndoDelete in the shape menu, and a change to one has to be made to both.
            // The same pairing exists for _miObjectsList with _miShapeObjectsList and for
            // _miIndicatorsList with _miIndicatorsList2.
            _miShapeUndoDelete2 = CreateMenuItem("shapeUndoDelete", StringsResources.Icons.undo.ToBitmapSource(), MiShapeUndoDeleteClick, false, "Ctrl+Z", true, null, disabledButtonStyle);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeUndoDelete2, Header = "shapeUndoDelete" });

            // The display order differs from the creation order. Gann comes before Fibonacci, and
            // pitchfork and cycle lines come before the two text items. Undo is last.
            _miAddObject.Items.Add(_miAddLineObjects);
            _miAddObject.Items.Add(_miAddChannelsObjects);
            _miAddObject.Items.Add(_miAddGannObjects);
            _miAddObject.Items.Add(_miAddFibonacciObjects);
            _miAddObject.Items.Add(_miAddShapeObjects);
            _miAddObject.Items.Add(_miAddArrowObjects);
            _miAddObject.Items.Add(_miAddAndrewsPitchfork);
            _miAddObject.Items.Add(_miAddCycleLines);
            _miAddObject.Items.Add(_miAddText);
            _miAddObject.Items.Add(_miAddTextLabel);
            _miAddObject.Items.Add(_miShapeUndoDelete2);

            // Objects List
            _miObjectsList = CreateMenuItem("shapeObjectsList", null, MiShapeObjectsListClick, false, "Ctrl+B");
            // Like the indicators list item, its enabled state is a one-time copy, here of
            // IsObjectsExist.
            _miObjectsList.IsEnabled = IsObjectsExist;
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miObjectsList, Header = "shapeObjectsList" });

            // Show ToolBar
            _miShowToolBarSeparator = new Separator();
            // The separator before Show Toolbar is kept in a field, unlike the separators created
            // inline, so it can still be reached after the menu is built.
            _miShowToolBar = CreateMenuItem("showToolbar", null, MiShowToolbarClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowToolBar, Header = "showToolbar" });

            _miHistogram = CreateMenuItem("histogram");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miHistogram, Header = "histogram" });

            _miShowHistogram = CreateMenuItem("show", null, MiShowHistogramClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowHistogram, Header = "show" });

            // The histogram submenu holds a single Show item.
            _miHistogram.Items.Add(_miShowHistogram);

            _miRefreshChart = CreateMenuItem("refreshChart", StringsResources.Icons.icon_refresh.ToBitmapSource(), MiRefreshChartClick, false, "Shift+R");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miRefreshChart, Header = "refreshChart" });

            // Show Prices
            var miMinimumPrice = CreateMenuItem("showPrices");
            // Despite its name, miMinimumPrice holds the "showPrices" submenu. It lives only in
            // this local variable and is attached to the main menu after the Refresh item.
            _lstMiH.Add(new MenuItemAndHeader { Mi = miMinimumPrice, Header = "showPrices" });

            // Bid, ask, average and all each get their own handler rather than a shared one, and
            // all four pass true as the fourth argument.
            _miBid = CreateMenuItem("bid", null, MiBidOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miBid, Header = "bid" });

            miMinimumPrice.Items.Add(_miBid);

            _miAsk = CreateMenuItem("ask", null, MiAskOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAsk, Header = "ask" });

            miMinimumPrice.Items.Add(_miAsk);

            _miAverage = CreateMenuItem("average", null, MiAverageOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAverage, Header = "average" });

            miMinimumPrice.Items.Add(_miAverage);

            _miBidAsk = CreateMenuItem("all", null, MiBidAskOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miBidAsk, Header = "all" });

            miMinimumPrice.Items.Add(_miBidAsk);

            var miPeriod = CreateMenuItem("periodicity");
            _lstMiH.Add(new MenuItemAndHeader { Mi = miPeriod, Header = "periodicity" });
            // One item is created per entry of _arPeriodName, in array order, so _arMiPeriod[i]
            // always matches _arPeriodName[i]. With three names, items 0, 1 and 2 get keys
            // _arPeriodName[0], [1] and [2], and all call MiPeriodOnClick. An empty name array
            // leaves the periodicity submenu empty, but it is still added to the main menu.
            _arMiPeriod = new MenuItem[_arPeriodName.Length];
            for (var i = 0; i < _arPeriodName.Length; i++)
            {
                _arMiPeriod[i] = CreateMenuItem(_arPeriodName[i], null, MiPeriodOnClick, true);
                _lstMiH.Add(new MenuItemAndHeader { Mi = _arMiPeriod[i], Header = _arPeriodName[i] });

                miPeriod.Items.Add(_arMiPeriod[i]);
            }
            // The viewing options submenu is built from eight separate toggle items, each with its
            // own handler and true as the fourth argument.
            _miViewingOptions = CreateMenuItem("viewingOptions");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miViewingOptions, Header = "viewingOptions" });

            _miChartShift = CreateMenuItem("chartShift", null, MiCharShifttOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miChartShift, Header = "chartShift" });

            _miAutoScroll = CreateMenuItem("autoScroll2", null, MiAutoScrollOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAutoScroll, Header = "autoScroll2" });

            _miShowOhlc = CreateMenuItem("showOHLC", null, MiShowOhlcOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowOhlc, Header = "showOHLC" });

            _miShowBidPriceLine = CreateMenuItem("showBidPriceLine", null, MiShowBidPriceLineOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowBidPriceLine, Header = "showBidPriceLine" });

            _miShowAskPriceLine = CreateMenuItem("showAskPriceLine", null, MiShowAskPriceLineOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowAskPriceLine, Header = "showAskPriceLine" });

            _miShowPeriodSeparators = CreateMenuItem("showPeriodSeparators", null, MiShowPeriodSeparatorsOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowPeriodSeparators, Header = "showPeriodSeparators" });

            _miGrid = CreateMenuItem("grid", StringsResources.Icons.icon_Grid.ToBitmapSource(), MiGridOnClick, true, "Ctrl+G");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miGrid, Header = "grid" });

            _miShowTradeLevels = CreateMenuItem("showTradeLevels", null, MiShowTradeLevelsOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowTradeLevels, Header = "showTradeLevels" });

            // Auto scroll is shown before chart shift, although it is created after it. A
            // separator then divides these two from the six display toggles.
            _miViewingOptions.Items.Add(_miAutoScroll);
            _miViewingOptions.Items.Add(_miChartShift);
            _miViewingOptions.Items.Add(new Separator());
            _miViewingOptions.Items.Add(_miShowOhlc);
            _miViewingOptions.Items.Add(_miShowBidPriceLine);
            _miViewingOptions.Items.Add(_miShowAskPriceLine);
            _miViewingOptions.Items.Add(_miShowPeriodSeparators);
            _miViewingOptions.Items.Add(_miGrid);
            _miViewingOptions.Items.Add(_miShowTradeLevels);

            // Volumes
            _miVolumes = CreateMenuItem("volumes", StringsResources.Icons.icon_TickVolumes.ToBitmapSource());
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miVolumes, Header = "volumes" });

            // The three volume choices (tick, trade and none) each have a separate handler and
            // pass true as the fourth argument.
            _miShowTickVolumes = CreateMenuItem("showTickVolumes_menu", null, MiShowTickVolumesOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowTickVolumes, Header = "showTickVolumes_menu" });

            _miShowTradeVolumes = CreateMenuItem("showTradeVolumes", null, MiShowTradeVolumesOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowTradeVolumes, Header = "showTradeVolumes" });

            _miShowNoVolumes = CreateMenuItem("showNoVolumes", null, MiShowNoVolumesOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShowNoVolumes, Header = "showNoVolumes" });

            _miVolumes.Items.Add(_miShowTickVolumes);
            _miVolumes.Items.Add(_miShowTradeVolumes);
            _miVolumes.Items.Add(_miShowNoVolumes);

            // The volume modes submenu lives only in the local miVolumMode and holds the bar type
            // and stacking items.
            var miVolumMode = CreateMenuItem("volumeModes");
            _lstMiH.Add(new MenuItemAndHeader { Mi = miVolumMode, Header = "volumeModes" });

            _miVolumeMode_BarType = CreateMenuItem("volumeMode_BarType", null, MiVolumeMode_BarTypeOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miVolumeMode_BarType, Header = "volumeMode_BarType" });

            miVolumMode.Items.Add(_miVolumeMode_BarType);

            _miVolumeMode_Stacking = CreateMenuItem("volumeMode_Stacking", null, MiVolumeMode_StackingOnClick, true);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miVolumeMode_Stacking, Header = "volumeMode_Stacking" });

            miVolumMode.Items.Add(_miVolumeMode_Stacking);

            // Zoom in and zoom out carry "+" and "-" as their shortcut texts and, like other
            // command items, leave the fourth argument false.
            _miZoomIn = CreateMenuItem("zoomIn", StringsResources.Icons.icon_ZoomIn.ToBitmapSource(), MiZoomInClick, false, "+");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miZoomIn, Header = "zoomIn" });

            _miZoomOut = CreateMenuItem("zoomOut", StringsResources.Icons.icon_ZoomOut.ToBitmapSource(), MiZoomOutClick, false, "-");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miZoomOut, Header = "zoomOut" });

            _miSaveAs = CreateMenuItem("saveAsPicture", null, MiSaveAsClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miSaveAs, Header = "saveAsPicture" });

            _miPrintPreview = CreateMenuItem("printPreview", StringsResources.Icons.PrintPreviewHS.ToBitmapSource(), MiPrintPreviewClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miPrintPreview, Header = "printPreview" });

            // Print preview, print and print setup each have their own handler and icon; only
            // print carries a shortcut text, Ctrl+P.
            _miPrint = CreateMenuItem("print", StringsResources.Icons.PrintHS.ToBitmapSource(), MiPrintClick, false, "Ctrl+P");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miPrint, Header = "print" });

            _miPrintSetup = CreateMenuItem("printSetup", StringsResources.Icons.PrintSetupHS.ToBitmapSource(), MiPrintSetupClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miPrintSetup, Header = "printSetup" });

            _miTemplates = CreateMenuItem("chartTemplates");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miTemplates, Header = "chartTemplates" });

            _miSaveTemplate = CreateMenuItem("saveTemplate", null, MiSaveTemplate);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miSaveTemplate, Header = "saveTemplate" });

            _miLoadTemplate = CreateMenuItem("loadTemplate", null, MiLoadTemplate);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miLoadTemplate, Header = "loadTemplate" });

            _miRemoveTemplate = CreateMenuItem("removeTemplate");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miRemoveTemplate, Header = "removeTemplate" });

            // Properties is placed at the very bottom of the main menu, with F8 as its shortcut
            // text.
            _miProperties = CreateMenuItem("properties", StringsResources.Icons.icon_properties.ToBitmapSource(), MiPropertiesClick, false, "F8");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miProperties, Header = "properties" });

            // The chart type submenu is filled only here, after every other item exists. Its order
            // matches the Alt+1 to Alt+4 hints given above.
            _miChartType.Items.Add(_miBarChart);
            _miChartType.Items.Add(_miCandleSticks);
            _miChartType.Items.Add(_miLineChart);
            _miChartType.Items.Add(_miAreaChart);

            // Each Items.Add appends, so this block is the exact top-to-bottom layout of the main
            // menu. A new Separator is created for every divider because one element can appear in
            // only one place. No Closed handler is attached to this menu here, unlike the four
            // menus below.
            _mainContextMenu = new ContextMenu();
            _mainContextMenu.Items.Add(_miOpen);            
            _mainContextMenu.Items.Add(_miMainTradeOperation);
            _mainContextMenu.Items.Add(_miTrading);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miOneClickTradingMainItem);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miChartType);
            _mainContextMenu.Items.Add(miPeriod); // Periodicity
            _mainContextMenu.Items.Add(_miViewingOptions);
            // The stored separator goes in directly above Show Toolbar.
            _mainContextMenu.Items.Add(_miShowToolBarSeparator);
            _mainContextMenu.Items.Add(_miShowToolBar);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miLoadIndicator);
            _mainContextMenu.Items.Add(_miIndicatorsList);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miAddObject);
            _mainContextMenu.Items.Add(_miObjectsList);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miHistogram);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miRefreshChart); // Refresh
            _mainContextMenu.Items.Add(new Separator());
            // miMinimumPrice, the "showPrices" submenu, is attached here.
            _mainContextMenu.Items.Add(miMinimumPrice);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miVolumes);
            _mainContextMenu.Items.Add(miVolumMode);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miZoomIn);
            _mainContextMenu.Items.Add(_miZoomOut);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miSaveAs);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miPrintPreview);
            _mainContextMenu.Items.Add(_miPrint);
            _mainContextMenu.Items.Add(_miPrintSetup);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miTemplates);
            _mainContextMenu.Items.Add(new Separator());
            _mainContextMenu.Items.Add(_miProperties);
            //ShapeContextMenu
            _miShapeProperties = CreateMenuItem("shapeHorizontalLineProperties", null, MiShapePropertiesClick);

            // This is the second objects-list instance, needed because _miObjectsList already
            // belongs to the main menu.
            _miShapeObjectsList = CreateMenuItem("shapeObjectsList", null, MiShapeObjectsListClick, false, "Ctrl+B");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeObjectsList, Header = "shapeObjectsList" });

            _miShapeDelete = CreateMenuItem("shapeDelete", null, MiShapeDeleteClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeDelete, Header = "shapeDelete" });

            // Delete-all-selected carries "Delete" as its shortcut text, while the single Delete
            // item above it has none.
            _miShapeDeleteAllSelected = CreateMenuItem("shapeDeleteAllSelected", null, MiShapeDeleteAllSelectedClick, false, "Delete");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeDeleteAllSelected, Header = "shapeDeleteAllSelected" });

            _miShapeUnselectAll = CreateMenuItem("shapeUnselectAll", null, MiShapeUnselectAllClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeUnselectAll, Header = "shapeUnselectAll" });

            _miShapeUnselect = CreateMenuItem("shapeUnselect", null, MiShapeUnselectClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeUnselect, Header = "shapeUnselect" });

            // This undo item and _miShapeUndoDelete2 are built from identical arguments, including
            // disabledButtonStyle.
            _miShapeUndoDelete = CreateMenuItem("shapeUndoDelete", StringsResources.Icons.undo.ToBitmapSource(), MiShapeUndoDeleteClick, false, "Ctrl+Z", true, null, disabledButtonStyle);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miShapeUndoDelete, Header = "shapeUndoDelete" });

            _shapeContextMenu = new ContextMenu();
            // _miShapeProperties comes first in the shape menu. It is created with the key
            // "shapeHorizontalLineProperties" and is not recorded in _lstMiH.
            _shapeContextMenu.Items.Add(_miShapeProperties);
            _shapeContextMenu.Items.Add(_miShapeObjectsList);
            _shapeContextMenu.Items.Add(new Separator());
            _shapeContextMenu.Items.Add(_miShapeDelete);
            _shapeContextMenu.Items.Add(_miShapeDeleteAllSelected);
            _shapeContextMenu.Items.Add(new Separator());
            _shapeContextMenu.Items.Add(_miShapeUnselectAll);
            _shapeContextMenu.Items.Add(_miShapeUnselect);
            _shapeContextMenu.Items.Add(_miShapeUndoDelete);

            // Because _shapeContextMenu was just created, the removal finds nothing to remove, and
            // only the addition has an effect. The alert, trade line and indicator menus below
            // follow the same pattern.
            _shapeContextMenu.Closed -= ShapeContextMenuOnClosed;
            _shapeContextMenu.Closed += ShapeContextMenuOnClosed;
            //AlertContextMenu
            _miAlertModify = CreateMenuItem("modify", StringsResources.Icons.bell_16x16_settings.ToBitmapSource(), MiAlertModifyClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAlertModify, Header = "modify" });

            _miAlertDelete = CreateMenuItem("delete", StringsResources.Icons.bell_16x16_delete.ToBitmapSource(), MiAlertDeleteClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAlertDelete, Header = "delete" });

            _miAlertDisable = CreateMenuItem("disable", StringsResources.Icons.bell_16x16_pause.ToBitmapSource(), MiAlertDisableClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miAlertDisable, Header = "disable" });

            // The alert menu lists modify, delete and disable in this order, each with its own
            // handler and bell icon.
            _alertContextMenu = new ContextMenu();
            _alertContextMenu.Items.Add(_miAlertModify);
            _alertContextMenu.Items.Add(_miAlertDelete);
            _alertContextMenu.Items.Add(_miAlertDisable);

            _alertContextMenu.Closed -= AlertContextMenuOnClosed;
            _alertContextMenu.Closed += AlertContextMenuOnClosed;
            // Trade Line Context Menu
            _txtTradeLineContextMenuHeader = new TextBlock { FontWeight = FontWeights.Bold };

            // Each trade line item has its own handler, including three separate OCO operations:
            // link, unlink, and unlink with delete.
            _miModifyOrCancelOrder = CreateMenuItem("modifyCancelOrder", StringsResources.Icons.icon_modifyorder.ToBitmapSource(), MiModifyOrCancelOrderClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miModifyOrCancelOrder, Header = "modifyCancelOrder" });

            _miLinkOcoOrder = CreateMenuItem("linkToOcoPair", null, MiLinkOcoOrderClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miLinkOcoOrder, Header = "linkToOcoPair" });

            _miUnlinkOcoOrder = CreateMenuItem("unlinkOco", null, MiUnlinkOcoOrderClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miUnlinkOcoOrder, Header = "unlinkOco" });

            _miUnlinkOcoAndDeleteOrder = CreateMenuItem("unlinkOcoAndDelete", null, MiUnlinkOcoAndDeleteOrderClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miUnlinkOcoAndDeleteOrder, Header = "unlinkOcoAndDelete" });

            _miCloseOrder = CreateMenuItem("closeOrder", StringsResources.Icons.redCross2.ToBitmapSource(), MiCloseOrderClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miCloseOrder, Header = "closeOrder" });
            // Context Menu
            _tradeLineContextMenu = new ContextMenu();
            // The first entry is the bold TextBlock rather than a MenuItem. Its Text is not set
            // here, so it shows empty until assigned, and it has no click handler.
            _tradeLineContextMenu.Items.Add(_txtTradeLineContextMenuHeader);

            _tradeLineContextMenu.Items.Add(new Separator());
            _tradeLineContextMenu.Items.Add(_miModifyOrCancelOrder);
            _tradeLineContextMenu.Items.Add(_miLinkOcoOrder);
            _tradeLineContextMenu.Items.Add(_miUnlinkOcoOrder);
            _tradeLineContextMenu.Items.Add(_miUnlinkOcoAndDeleteOrder);
            // Close order is the last entry, after the modify and OCO items.
            _tradeLineContextMenu.Items.Add(_miCloseOrder);

            _tradeLineContextMenu.Closed -= TradeLineContextMenuOnClosed;
            _tradeLineContextMenu.Closed += TradeLineContextMenuOnClosed;
            //IndicatorContextMenu
            _miIndicatorProperties = CreateMenuItem(string.Empty, null, MiIndicatorPropertiesOnClick);

            // _miIndicatorProperties above has an empty header and no _lstMiH entry, while the
            // delete items here are registered.
            _miDeleteIndicator = CreateMenuItem("deleteIndicatorBtn", null, MiDeleteIndicatorOnClick);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miDeleteIndicator, Header = "deleteIndicatorBtn" });

            // Like the undo items, this item passes true and null as its sixth and seventh
            // arguments, followed by the possibly null disabledButtonStyle.
            _miDeleteIndicatorWindow = CreateMenuItem("deleteIndicatorWindow", StringsResources.Icons.icon_delete_indicator_window.ToBitmapSource(), MiDeleteIndicatorWindowOnClick, false, null, true, null, disabledButtonStyle);
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miDeleteIndicatorWindow, Header = "deleteIndicatorWindow" });

            _miIndicatorsList2 = CreateMenuItem("indicatorsList", null, MiIndicatorsListOnClick, false, "Ctrl+I");
            _lstMiH.Add(new MenuItemAndHeader { Mi = _miIndicatorsList2, Header = "indicatorsList" });

            _indicatorContextMenu = new ContextMenu();
            _indicatorContextMenu.Items.Add(_miIndicatorProperties);
            _indicatorContextMenu.Items.Add(_miDeleteIndicator);
            _indicatorContextMenu.Items.Add(_miDeleteIndicatorWindow);
            _indicatorContextMenu.Items.Add(new Separator());
            // _miIndicatorsList2 is a second instance of the indicators list item, since
            // _miIndicatorsList already sits in the main menu; unlike the first, its enabled state
            // is not copied from IsIndicatorsExist here.
            _indicatorContextMenu.Items.Add(_miIndicatorsList2);

            _indicatorContextMenu.Closed -= IndicatorContextMenuOnClosed;
            _indicatorContextMenu.Closed += IndicatorContextMenuOnClosed;

            // Here the removal does matter. _nevronChartControl is not replaced by this method, so
            // if CreateContextMenu runs more than once, removing first keeps a single
            // subscription. With two subscriptions, every right click would run
            // NevronChartControlOnMouseRightButtonClick twice.
            _nevronChartControl.MouseRightButtonClick -= NevronChartControlOnMouseRightButtonClick;
            _nevronChartControl.MouseRightButtonClick += NevronChartControlOnMouseRightButtonClick;

            // InitMenuIcons is called last, once every menu item field set in this method has been
            // assigned.
            InitMenuIcons();
        }
        #endregion
    }
}
