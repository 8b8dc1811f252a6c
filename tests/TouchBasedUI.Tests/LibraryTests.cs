using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TouchBasedUI.Common;
using TouchBasedUI.Common.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TouchBasedUI.Tests
{
    public class LibraryTests
    {
        readonly StartupContext context = new StartupContext("Touch Printer");
        FeatureService Service { get { return (FeatureService)context.Aggregator.Service; } }

        FeatureOptionInfo Changed(FeatureOptionType type, object value)
        {
            var option = Service.GetFeatureOption(type).Clone();
            option.SetValue(value);
            return option;
        }

        [Fact]
        public void LoadsThePrintersOptions()
        {
            var copies = (FeatureOptionIntRangeInfo)Service.GetFeatureOption(FeatureOptionType.Copies);
            Assert.Equal((ushort)1, copies.Value);
            Assert.Equal(999, copies.Max);
            var paperSize = (FeatureOptionSetInfo)Service.GetFeatureOption(FeatureOptionType.PaperSizeData_wPaperSize);
            Assert.Equal((ushort)9, paperSize.Value);
            // The printer's sizes, then the custom paper, under the id the program looks for, and the device's own.
            Assert.Equal(new object[] { (ushort)1, (ushort)5, (ushort)9, (ushort)8, (ushort)11, SpecialConstants.CustomPaperSize, (ushort)257 }, paperSize.Set);
            Assert.Equal((ushort)2100, Service.GetFeatureOption(FeatureOptionType.PaperSizeData_wPaperWidth).Value);
            // Fit to page leaves out large papers.
            Assert.DoesNotContain((ushort)8, ((FeatureOptionSetInfo)Service.GetFeatureOption(FeatureOptionType.ScalingData_FitPage_wPaperSize)).Set);
            // Visibility follows the printer's attributes.
            Assert.False(Service.GetFeatureOption(FeatureOptionType.QualityData_bGlossy).IsVisible);
            Assert.True(Service.GetFeatureOption(FeatureOptionType.PrintModeData_wUserBoxIndex).IsVisible);
            Assert.False(Service.GetFeatureOption(FeatureOptionType.PrintModeData_bStore).IsVisible);
            Assert.False(Service.GetFeatureOption(FeatureOptionType.LayoutData_wFoldMethod).IsVisible);
            Assert.Equal(4, ((FeatureOptionTextInfo)Service.GetFeatureOption(FeatureOptionType.PrintModeData_szPassword)).MaxLength);
            // A booklet needs duplex, which this printer has.
            Assert.Contains((ushort)3, ((FeatureOptionSetInfo)Service.GetFeatureOption(FeatureOptionType.LayoutData_wLayoutMode)).Set);
            Assert.True(Service.GetFeatureOption(FeatureOptionType.StaplerData_wStapler).IsEnabled);
            Assert.Equal((ushort)0, Service.GetFeatureOption(FeatureOptionType.StaplerData_wStapler).Value);
        }

        [Fact]
        public void AChangeResolvesWhatItDisallows()
        {
            var selector = context.Aggregator.PresetSelector;
            PresetItem eco = selector.GetPreset("Eco");
            Service.UpdateOptions(eco, new List<FeatureOptionInfo> { Changed(FeatureOptionType.LayoutData_wLayoutMode, (ushort)DevModeDef.LayoutMode.LayoutPoster) });
            Service.LoadPresetDetails();
            var details = selector.GetPreset("Eco").Details.ToDictionary(d => d.Type, d => d.Value);
            Assert.Equal((ushort)2, details[FeatureOptionType.LayoutData_wLayoutMode]);
            // Poster printing can't print on both sides: duplex goes back to the default, off.
            Assert.False(details.ContainsKey(FeatureOptionType.DuplexData_wDuplex));
            Assert.Equal((ushort)0, details[FeatureOptionType.ColorModeData_wColorMode]);
        }

        [Fact]
        public void AChangeOfSeveralFieldsOfOneFeatureKeepsThemAll()
        {
            PresetItem preset = context.Aggregator.PresetSelector.GetPreset("Last used");
            Service.UpdateOptions(preset, new List<FeatureOptionInfo>
            {
                Changed(FeatureOptionType.LayoutData_wNupCount, (ushort)2),
                Changed(FeatureOptionType.LayoutData_wLayoutMode, (ushort)1),
                Changed(FeatureOptionType.PaperSizeData_wPaperSize, (ushort)1),
            });
            Service.LoadPresetDetails();
            var details = preset.Details.ToDictionary(d => d.Type, d => d.Value);
            Assert.Equal((ushort)2, details[FeatureOptionType.LayoutData_wNupCount]);
            Assert.Equal((ushort)1, details[FeatureOptionType.LayoutData_wLayoutMode]);
            // A paper size brings its dimensions from the paper list.
            Assert.Equal((ushort)2794, details[FeatureOptionType.PaperSizeData_wPaperLength]);
        }

        [Fact]
        public void ItemStatesFollowTheSettings()
        {
            List<FeatureReason> reasons;
            Assert.Equal(UIItemState.None, Service.GetItemState(FeatureOptionType.PaperSizeData_wPaperSize, (ushort)8));
            context.Aggregator.PresetSelector.SetSelectedPreset("Eco");
            Assert.Equal(UIItemState.Warning, Service.GetItemState(FeatureOptionType.PaperSizeData_wPaperSize, (ushort)8, out reasons));
            Assert.Equal(new[] { FeatureReason.frDuplex }, reasons);
            Assert.Equal("May not feed when printing on both sides.", context.Aggregator.ConstraintService.GetReasonMessage(reasons, ""));
            // Only ushort values have a state.
            Assert.Equal(UIItemState.None, Service.GetItemState(FeatureOptionType.PaperSizeData_wPaperSize, 8));

            PresetItem preset = context.Aggregator.PresetSelector.GetPreset("Two up");
            Service.UpdateOptions(preset, new List<FeatureOptionInfo> { Changed(FeatureOptionType.PaperType, (ushort)5) });
            context.Aggregator.PresetSelector.SetSelectedPreset("Two up");
            Assert.Equal(UIItemState.Error, Service.GetItemState(FeatureOptionType.StaplerData_wStapler, (ushort)1));
            Assert.True(Service.GetFeatureOption(FeatureOptionType.StaplerData_wStapler).IsDisabled);
        }

        [Fact]
        public void EcoStateAndUpdate()
        {
            Assert.Equal(EcoState.esOff, Service.GetEcoState((ushort)0));
            Assert.Equal(EcoState.esOn, Service.GetEcoState((ushort)1));
            // The administrator turned eco printing on.
            Assert.Equal(EcoState.esPrinterOn, Service.GetEcoState((ushort)2));

            Service.UpdateEcoOptions(1);
            var eco = Service.GetFeatureData_Current<EcoPrintingData>(CapabilityType.ftEco);
            Assert.Equal((ushort)1, eco.wType);
            Assert.Equal((ushort)0, eco.wColorMode);
            Assert.Equal((ushort)1, eco.Duplex.wDuplex);
            Assert.Equal((ushort)1, eco.Layout.wNupCount);

            Service.UpdateEcoOptions(0);
            eco = Service.GetFeatureData_Current<EcoPrintingData>(CapabilityType.ftEco);
            Assert.Equal((ushort)1, eco.wColorMode);
            Assert.Equal((ushort)0, eco.Duplex.wDuplex);
        }

        [Fact]
        public void CustomPaperSizesAndTheirRange()
        {
            Assert.Equal("Custom", Service.GetPaperSizes().Single().szFormName);
            Service.SavePaperSizes(new[] { new PaperSizeData { wPaperSize = 258, wPaperWidth = 900, wPaperLength = 1500, szFormName = "Tag" } });
            Service.LoadPaperSizes();
            Assert.Equal("Tag", Service.GetPaperSizes().Single().szFormName);
            Assert.Equal(700, Service.GetPaperSizeRange("MINWIDTH"));
            Assert.Equal(4830, Service.GetPaperSizeRange("MAXHEIGHT"));
            Assert.ThrowsAny<ArgumentException>(() => Service.GetPaperSizeRange("MAXDEPTH"));
        }

        [Fact]
        public void Watermarks()
        {
            Assert.Empty(Service.GetWatermarks());
            Service.SaveWatermarks(new[] { new WatermarkData { wCharset = 2 } });
            Service.LoadWatermarks();
            Assert.Equal((ushort)2, Service.GetWatermarks().Single().wCharset);
            Assert.True(WatermarkData.WithoutCharsetComparer.Equals(new WatermarkData { wCharset = 1 }, new WatermarkData { wCharset = 2 }));
        }

        [Fact]
        public void StartUpPageIsClearedByNull()
        {
            ISettings settings = Service;
            Assert.Equal(string.Empty, settings.GetStartUpPage());
            settings.SetStartUpPage("Layout");
            Assert.Equal("Layout", settings.GetStartUpPage());
            settings.SetStartUpPage(null);
            Assert.Equal(string.Empty, settings.GetStartUpPage());
        }

        [Fact]
        public void LabelAndValueTexts()
        {
            LangService lang = context.Aggregator.LangService;
            // The keyword is looked up in the feature's section.
            Assert.Equal("Copies", lang.GetLabelText(FeatureOptionType.Copies));
            Assert.Equal("Pages per sheet", lang.GetLabelText(FeatureOptionType.LayoutData_wNupCount));
            Assert.Equal("Layout", lang.GetLabelText(FeatureOptionType.LayoutData_wPosterCount));
            Assert.Null(lang.GetLabelText(FeatureOptionType.Unknown));
            Assert.Equal("Long edge", lang.GetStringForValue(FeatureOptionType.DuplexData_wDuplex, (ushort)1));
            // A value the driver names no text for shows as itself.
            Assert.Equal("3", lang.GetStringForValue(FeatureOptionType.DuplexData_wDuplex, (ushort)3));
            // An option that shares its feature with another has its own control.
            Assert.Equal("Multipurpose tray", lang.GetStringForValue(FeatureOptionType.FirstLastPage_wPaperSource, (ushort)6));
            var texts = lang.GetStringsForSet(FeatureOptionType.ColorModeData_wColorMode, new List<object> { (ushort)1, (ushort)0 });
            Assert.Equal(new[] { "Color", "Black and white" }, texts.Values);
            Assert.Equal("Rotate 180 degrees", lang.GetControlLocalizedString(CapabilityType.ftOrientation, "Rotate"));
            Assert.Equal("Custom", lang.GetLocalizedString(string.Empty, "CUSTOM"));
            Assert.Equal("Not available with poster printing.", lang.GetLocalizedMessage("Reasons", "frPoster"));
        }

        [Fact]
        public void FeatureTreeRemovesFeaturesAndEmptyParts()
        {
            FeatureTree tree = Service.GetFeatureTree();
            var copy = new FeatureTree(tree);
            copy.RemoveFeature("Stapler");
            copy.RemoveFeature("OutputBin");
            copy.RemoveFeature("PrintMode");
            copy.ClearEmpty();
            Assert.Equal(new[] { "QuickPrint", "Paper", "Layout" }, copy.Items.Select(p => p.Id));
            // The original keeps its features.
            Assert.Equal(PageItemType.Group, tree.Items[3].Items[0].Type);
            Assert.Contains(tree.Items.SelectHierarchically(i => i.Items), i => i.Type == PageItemType.Feature && i.Id == "Stapler");

            copy = new FeatureTree(tree);
            copy.RemoveFeature("Stapler");
            copy.ClearEmpty();
            Assert.Equal("OutputBin", copy.Items[3].Items[0].Items.Single().Id);
        }

        [Fact]
        public void PageOrdersFollowOrientationAndPagesPerSheet()
        {
            var helper = new OrderHelper();
            Assert.Equal(new[] { "Left to Right", "Right to Left" }, helper.GetPageOrderStrings(1, (ushort)DevModeDef.NupCount.Pages2).Values);
            Assert.Equal(new[] { "Top to Bottom", "Bottom to Top" }, helper.GetPageOrderStrings(2, (ushort)DevModeDef.NupCount.Pages2).Values);
            Assert.Equal(4, helper.GetPageOrderStrings(2, (ushort)DevModeDef.NupCount.Pages4).Count);
        }

        [Fact]
        public void AnUnknownPrinterIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new StartupContext("Elsewhere"));
        }
    }
}
