/*
 * Builds WPF tab pages of print-setting controls from a feature tree. GenerateTabsForQuickPrint
 * fetches the option list and the tree from the service and passes them to GenerateTabs.
 * GenerateTabs turns each Page node into a TabItem holding a vertical StackPanel; Group nodes
 * recurse through CreateGroup into horizontal rows, and Feature nodes go to CreateFeature, which
 * picks a control by feature id and binds it to entries of the option list. A ref flag threaded
 * through these calls records whether any control was made, and pages without one are dropped. The
 * PaperSize and PrintMode features also add handlers to OkPressedEvent, so callers must keep this
 * instance and invoke that delegate when the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;
using TouchBasedUI.Common.UControls;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Handlers added to OkPressedEvent are never removed, so each generation run on the same
    /// instance adds further handlers alongside those from earlier runs.
    /// </summary>
    public class PageGenerator
    {
        /// <summary>
        /// A public multicast delegate field rather than an event, so it stays null until a
        /// PaperSize or PrintMode feature subscribes, and callers must check for null before
        /// invoking it.
        /// </summary>
        public Action OkPressedEvent;

        /// <summary>
        /// Only direct children of the root of type Page become tabs, and other node types at that
        /// level are skipped; the capacity is the child count, an upper bound on the number of
        /// tabs.
        /// </summary>
        public List<TabItem> GenerateTabs(FeatureTree pgs, List<FeatureOptionInfo> opts, ServiceAggregator aggregator, AggregatorBuilder builder)
        {
            List<TabItem> tabs = new List<TabItem>(pgs.Items.Count);
            foreach (FeatureTree pg in pgs.Items)
            {
                // Reset for each page, so every page is judged only by the controls created
                // beneath it.
                var hasFeatures = false;
                if (pg.Type == PageItemType.Page)
                {
                    TabItem ti = new TabItem();
                    StackPanel panel = new StackPanel();
                    panel.Margin = new Thickness(10, 0, 10, 0);
                    panel.Orientation = Orientation.Vertical;
                    ti.Content = panel;
                    
                    // Children are laid out in tree order, and nodes that are neither Group nor
                    // Feature are ignored.
                    foreach (FeatureTree item in pg.Items)
                    {
                        if (item.Type == PageItemType.Group)
                        {
                            UIElement group = CreateGroup(pg, item, opts, aggregator, builder, ref hasFeatures);
                            if (group != null)
                            {
                                panel.Children.Add(group);
                            }
                        }
                        else if (item.Type == PageItemType.Feature)
                        {
                            UIElement feature = CreateFeature(item, opts, aggregator, builder, ref hasFeatures);
                            if (feature != null)
                            {
                                panel.Children.Add(feature);
                            }
                        }
                    }

                    // The header goes through the language service with the page id and name,
                    // while Tag keeps the raw, unlocalized name so the tab can be identified
                    // regardless of language.
                    ti.Header = aggregator.LangService.GetLocalizedString(pg.Id, pg.Name);
                    ti.Tag = pg.Name;
                    // For example, if every feature on a page is disabled, each CreateFeature call
                    // returns null, the flag stays false, and the built tab is discarded.
                    if (hasFeatures)
                    {
                        tabs.Add(ti);
                    }
                }
            }

            return tabs;
        }

        /// <summary>
        /// Never returns null, so a group with no enabled features still adds its fixed-height row,
        /// with its label when named, to the page, but it leaves hasFeatures unchanged. Nested
        /// groups become rows inside this 26-unit-high horizontal row.
        /// </summary>
        private UIElement CreateGroup(FeatureTree page, FeatureTree grp, List<FeatureOptionInfo> opts, ServiceAggregator aggregator, AggregatorBuilder builder, ref bool hasFeatures)
        {
            StackPanel panel = new StackPanel();
            panel.Height = 26;
            panel.Margin = new Thickness(0, 0, 0, 15);
            panel.Orientation = Orientation.Horizontal;
            if (!string.IsNullOrWhiteSpace(grp.Name))
            {
                // The lookup uses the page's id rather than the group's, so group names are
                // resolved in the scope of their page.
                panel.Children.Add(new Label(aggregator.LangService.GetLocalizedString(page.Id, grp.Name)));
            }
            foreach (FeatureTree item in grp.Items)
            {
                if (item.Type == PageItemType.Group)
                {
                    // The recursion passes the same page and the same ref flag, so a feature at
                    // any nesting depth marks the whole page as having content.
                    UIElement group = CreateGroup(page, item, opts, aggregator, builder, ref hasFeatures);
                    if (group != null)
                    {
                        panel.Children.Add(group);
                    }
                }
                else if (item.Type == PageItemType.Feature)
                {
                    UIElement feature = CreateFeature(item, opts, aggregator, builder, ref hasFeatures);
                    if (feature != null)
                    {
                        panel.Children.Add(feature);
                    }
                }
            }

            return panel;
        }

        /// <summary>
        /// Returns null when the service reports the capability disabled or when the id matches
        /// none of the ids handled here; ids are compared as exact, case-sensitive strings. Every
        /// non-null result sets the shared flag.
        /// </summary>
        private UIElement CreateFeature(FeatureTree feature, List<FeatureOptionInfo> opts, ServiceAggregator aggregator, AggregatorBuilder builder, ref bool hasFeatures)
        {
            UIElement ret = null;
            if (aggregator.Service.IsCapabilityEnabled(feature.Id))
            {
                // The copies id comes from the service rather than a literal, unlike the other
                // features.
                if (feature.Id == aggregator.Service.GetFeatureName(CapabilityType.ftCopies))
                {
                    // First throws InvalidOperationException when no option has the type, and each
                    // cast throws InvalidCastException on a different subtype, so every enabled
                    // feature handled here needs its matching options in the list.
                    ret = new UShortRange((FeatureOptionIntRangeInfo)opts.First(ee => ee.Type == FeatureOptionType.Copies), aggregator);
                }
                else if (feature.Id == "Orientation")
                {
                    ret = new ComboBox((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.OrientationData_wOrientation), aggregator, false);
                }
                else if (feature.Id == "Quality")
                {
                    ret = new ComboBox((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.QualityData_wQuality), aggregator, true);
                }
                else if (feature.Id == "PaperSize")
                {
                    ret = new PaperSizeControl((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PaperSizeData_wPaperSize),
                                                opts.First(ee => ee.Type == FeatureOptionType.PaperSizeData_wPaperLength),
                                                opts.First(ee => ee.Type == FeatureOptionType.PaperSizeData_wPaperWidth),
                                                opts.First(ee => ee.Type == FeatureOptionType.PreviewLayout),
                                                aggregator);
                    // The closure captures the shared option list and the control. When OK is
                    // pressed, it reads the current paper size value at that moment and, only if
                    // that value equals the custom size, saves the control's custom size as a
                    // one-item list. The static object.Equals call works on boxed values and null.
                    OkPressedEvent += () => 
                    { 
                        if (Equals(opts.First(ee => ee.Type == FeatureOptionType.PaperSizeData_wPaperSize).Value, SpecialConstants.CustomPaperSize))
                        {
                            aggregator.Service.SavePaperSizes(new List<PaperSizeData>() { (ret as PaperSizeControl).customPaperSize });
                        }
                    };
                }
                else if (feature.Id == "Collate")
                {
                    // Collate also receives the orientation option, so this feature requires that
                    // entry in the list as well.
                    ret = new CheckBoxImaged(opts.First(ee => ee.Type == FeatureOptionType.Collate), (FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.OrientationData_wOrientation), aggregator);
                }
                else if (feature.Id == "Duplex")
                {
                    ret = new Duplex((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.DuplexData_wDuplex), aggregator);
                }
                else if (feature.Id == "PrintOrder")
                {
                    ret = new PrintOrder(opts.First(ee => ee.Type == FeatureOptionType.PrintOrder), aggregator, DevModeDef.PrintOrder.OrderRevAll, DevModeDef.PrintOrder.OrderNormal, true);
                }
                else if (feature.Id == "ColorMode")
                {
                    ret = new ImagedListBox(opts.First(ee => ee.Type == FeatureOptionType.ColorModeData_wColorMode), new ColorModeImageSelector(), aggregator);
                }
                else if (feature.Id == "PaperType")
                {
                    ret = new ComboBox((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PaperType), aggregator, true);
                }
                else if (feature.Id == "PaperSource")
                {
                    ret = new ComboBox((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PaperSource), aggregator, true);
                }
                else if (feature.Id == "Stapler")
                {
                    ret = new SwitchBox(opts.First(ee => ee.Type == FeatureOptionType.StaplerData_wStapler), aggregator, true);
                }
                else if (feature.Id == "Scaling")
                {
                    ret = new FitToPage((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.ScalingData_FitPage_wPaperSize),
                                        (FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PaperSizeData_wPaperSize),
                                        (FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.ScalingData_wScalingMode),
                                        aggregator);
                }
                else if (feature.Id == "LayoutOptions")
                {
                    // FirstOrDefault is used here, so a missing layout option reaches Layout as
                    // null instead of throwing here, unlike every other branch.
                    ret = new Layout(opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wLayoutMode),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wNupCount),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wNupLayout),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wNupBorder),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wBookletNupCount),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wBookletNupLayout),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.LayoutData_wPosterCount),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.DuplexData_wDuplex),
                                     opts.FirstOrDefault(ee => ee.Type == FeatureOptionType.OrientationData_wOrientation),
                                     aggregator);
                }
                else if (feature.Id == "OutputBin")
                {
                    ret = new ComboBox((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.OutputBin), aggregator, false);
                }
                else if (feature.Id == "PrintMode")
                {
                    ret = new PrintMode((FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_wHoldMode),
                                        opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szUserId),
                                        opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szJobName),
                                        opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szPassword),
                                        aggregator);
                    // Runs OnClosing on the print mode control when OK is pressed; the as-cast
                    // plus null check means nothing is called if the captured control is not a
                    // PrintMode.
                    OkPressedEvent += () =>
                    {
                        PrintMode printMode = ret as PrintMode;
                        if (printMode != null)
                        {
                            printMode.OnClosing();
                        }
                    };
                }
                else if (feature.Id == "FirstPage")
                {
                    ret = new FirstPage(opts.First(ee => ee.Type == FeatureOptionType.FirstLastPage_wPaperSource), aggregator);
                }
                else if (feature.Id == "Presets")
                {
                    // The presets control receives this generator and the builder, along with the
                    // same four print mode options used by the PrintMode branch.
                    ret = new PresetsFeature(this,
                                             aggregator,
                                             builder,
                                             (FeatureOptionSetInfo)opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_wHoldMode),
                                             opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szUserId),
                                             opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szJobName),
                                             opts.First(ee => ee.Type == FeatureOptionType.PrintModeData_szPassword));
                }
            }

            // The flag is only ever set to true and never cleared, so across a page it records
            // whether at least one control was created.
            if (ret != null)
            {
                hasFeatures = true;
            }

            return ret;
        }

        /// <summary>
        /// Fetches a fresh option list and tree on each call; that single list is shared by every
        /// control and OK handler built in this run, so handlers see the values the controls leave
        /// in it.
        /// </summary>
        public List<TabItem> GenerateTabsForQuickPrint(ServiceAggregator aggregator, AggregatorBuilder builder)
        {
            List<FeatureOptionInfo> opts = aggregator.Service.GetFeatureOptions();
            FeatureTree pgs = aggregator.Service.GetFeatureTree();
            return GenerateTabs(pgs, opts, aggregator, builder);
        }
    }
}
