/*
 * Tests of the printer presets shown through a StartupContext: their names, icons and
 * descriptions, selecting and unselecting them, reordering, detail lists, editing, renaming,
 * creating, cancelling and deleting them, confidential print mode, and writing the print ticket.
 * Every test goes through the context's aggregator, whose service and preset selector are reached
 * by the two properties. Edits are opened with Builder.GetForPreset, which returns a separate
 * aggregator, and are finished with Save, Cancel or Delete on that aggregator's PresetManager. The
 * Change and Details helpers write into a preset and read back what differs from the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TouchBasedUI.Common;
using Xunit;

namespace TouchBasedUI.Tests
{
    public class PresetTests
    {
        /// <summary>
        /// xUnit creates a new instance of the test class for each fact, so each test starts from
        /// its own context and one test's edits never reach another.
        /// </summary>
        readonly StartupContext context = new StartupContext("Touch Printer");
        /// <summary>
        /// The cast assumes the aggregator's service is a FeatureService; any other type would make
        /// every test fail with InvalidCastException.
        /// </summary>
        FeatureService Service { get { return (FeatureService)context.Aggregator.Service; } }
        IPresetSelector Selector { get { return context.Aggregator.PresetSelector; } }

        /// <summary>
        /// Works on a clone of the current option, sets the value on it, and applies only that one
        /// option to the named preset.
        /// </summary>
        void Change(string preset, FeatureOptionType type, object value)
        {
            var option = Service.GetFeatureOption(type).Clone();
            option.SetValue(value);
            Service.UpdateOptions(Selector.GetPreset(preset), new List<FeatureOptionInfo> { option });
        }

        /// <summary>
        /// LoadPresetDetails runs first so the result reflects anything saved since the last load;
        /// ToDictionary would throw if two details had the same type.
        /// </summary>
        Dictionary<FeatureOptionType, object> Details(string preset)
        {
            Service.LoadPresetDetails();
            return Selector.GetPreset(preset).Details.ToDictionary(d => d.Type, d => d.Value);
        }

        [Fact]
        public void NamesDescriptionsIconsAndShowError()
        {
            // The expected order matters: "Last used" comes first and custom presets follow the
            // built-in ones.
            Assert.Equal(new[] { "Last used", "Eco", "Private", "Two up" }, Selector.GetPresetNames());
            Assert.Equal("Both sides, black and white", Selector.GetPresetDescription("Eco"));
            Assert.Equal(ImagePresetIds.IDI_PRESET_ECO, Selector.GetPresetimageId("Eco"));
            // A preset without its own icon shows its orientation.
            Assert.Equal(ImagePresetIds.ORIENTATION_PORTRAIT, Selector.GetPresetimageId("Two up"));
            Assert.False(Selector.IsCustom("Eco"));
            Assert.True(Selector.IsCustom("Two up"));
            Assert.False(Selector.GetPresetShowError("Eco"));
            // Opening Eco for editing and then saving it with the last argument set to true turns
            // its show-error flag on, which the next assertion checks.
            context.Builder.GetForPreset("Eco");
            Service.SaveEditedPreset("Eco", "Eco", "Both sides, black and white", true);
            Assert.True(Selector.GetPresetShowError("Eco"));
        }

        [Fact]
        public void SelectingAndUnselecting()
        {
            Assert.True(Selector.IsCurrentPreset("Last used"));
            Assert.False(Selector.IsCurrentPreset("Eco"));
            Selector.SetSelectedPreset("Eco");
            Assert.Equal("Eco", Selector.SelectedPresetName);
            // Selecting Eco copies its values into the current options: duplex becomes 1 and color
            // mode becomes 0.
            Assert.Equal((ushort)1, Service.GetFeatureOption(FeatureOptionType.DuplexData_wDuplex).Value);
            Assert.Equal((ushort)0, Service.GetFeatureOption(FeatureOptionType.ColorModeData_wColorMode).Value);
            // The preview layout stays what the user had.
            Assert.Equal((ushort)0, Service.GetFeatureOption(FeatureOptionType.PreviewLayout).Value);

            // Unselecting returns duplex to the value it had before Eco was selected.
            Selector.UnSetSelectedPreset();
            Assert.Null(Selector.SelectedPresetName);
            Assert.Equal((ushort)0, Service.GetFeatureOption(FeatureOptionType.DuplexData_wDuplex).Value);
            // A name that is not in the list throws rather than being ignored.
            Assert.Throws<ArgumentOutOfRangeException>(() => Selector.SetSelectedPreset("Nope"));
        }

        [Fact]
        public void AChangeOfEcoModeUnselectsThePreset()
        {
            int unselected = 0;
            // Counts how often the forced-unselect event fires, so the test can check that it is
            // raised exactly once.
            Selector.PresetForcedUselectedEvent += (s, e) => unselected++;
            Selector.SetSelectedPreset("Eco");
            // An eco change while a preset is selected clears the selection and raises the event.
            Service.UpdateEcoOptions(1);
            Assert.Null(Selector.SelectedPresetName);
            Assert.Equal(1, unselected);
            // The eco change lands on the preset's settings, which became the current ones.
            Assert.Equal((ushort)1, Service.GetFeatureData_Current<DuplexData>(CapabilityType.ftDuplex).wDuplex);
        }

        [Fact]
        public void Reordering()
        {
            // The new order names every existing preset, so it is applied as given.
            Service.ChangePresetListOrder(new[] { "Eco", "Last used", "Two up", "Private" });
            Assert.Equal(new[] { "Eco", "Last used", "Two up", "Private" }, Selector.GetPresetNames());
            // A list that names a missing preset changes nothing.
            Service.ChangePresetListOrder(new[] { "Eco", "Last used", "Two up", "Gone" });
            Assert.Equal(new[] { "Eco", "Last used", "Two up", "Private" }, Selector.GetPresetNames());
        }

        [Fact]
        public void DetailsTellWhatDiffersFromTheDefaults()
        {
            // At startup "Last used" holds only default values, so it has no details.
            Assert.Empty(Details("Last used"));
            PresetDetailItem[] details = Selector.GetPreset("Two up").Details;
            // Only the three layout options differ from the defaults, and they are listed in this
            // order.
            Assert.Equal(new[] { FeatureOptionType.LayoutData_wLayoutMode, FeatureOptionType.LayoutData_wNupCount, FeatureOptionType.LayoutData_wNupLayout }, details.Select(d => d.Type));
            var count = details.Single(d => d.Type == FeatureOptionType.LayoutData_wNupCount);
            Assert.Equal("Pages per sheet", count.LocalizedName);
            // The stored pages-per-sheet value is 1 (see EditingAndSavingAPreset), yet its text is
            // "2", so the text is not simply the number.
            Assert.Equal("2", count.LocalizedValue);
            // The page order's text depends on the preset's orientation and pages per sheet.
            Assert.Equal("Right to left", details.Single(d => d.Type == FeatureOptionType.LayoutData_wNupLayout).LocalizedValue);
            Assert.Equal("Black and white", Selector.GetPreset("Eco").Details.Single(d => d.Type == FeatureOptionType.ColorModeData_wColorMode).LocalizedValue);
            // An item made without a language service names the page order in its own words.
            Assert.Equal("Right, then Down", new PresetDetailItem { Type = FeatureOptionType.LayoutData_wNupLayout, Value = (ushort)DevModeDef.NupOrder.OrderLRD }.LocalizedValue);
        }

        [Fact]
        public void EditingAndSavingAPreset()
        {
            // A null or existing name opens an editing aggregator whose service holds that
            // preset's raw values.
            ServiceAggregator edit = context.Builder.GetForPreset("Two up");
            Assert.Equal((ushort)1, edit.Service.GetFeatureOption(FeatureOptionType.LayoutData_wNupCount).Value);
            // The change goes through the main service into the preset, and the editor's Save then
            // keeps it; the description stays as it was.
            Change("Two up", FeatureOptionType.Copies, (ushort)3);
            edit.PresetManager.Save();
            Assert.Equal((ushort)3, Details("Two up")[FeatureOptionType.Copies]);
            Assert.Equal("Two pages on a sheet", Selector.GetPresetDescription("Two up"));
        }

        [Fact]
        public void RenamingAPreset()
        {
            PresetManager manager = context.Builder.GetForPreset("Two up").PresetManager;
            // The image and the name are both set on the same settings object before one Save.
            manager.GetSettings().SetImage(new byte[] { 7 });
            manager.GetSettings().SetPresetName("Duo");
            manager.Save();
            // The renamed preset keeps its place at the end of the list.
            Assert.Equal(new[] { "Last used", "Eco", "Private", "Duo" }, Selector.GetPresetNames());
            Assert.Equal((ushort)1, Details("Duo")[FeatureOptionType.LayoutData_wNupCount]);
            Assert.Equal(new byte[] { 7 }, context.Builder.GetForPreset("Duo").PresetManager.GetSettings().GetImage());
        }

        [Fact]
        public void CreatingAPresetFromTheEmptySlot()
        {
            Selector.SetSelectedPreset("Eco");
            // A null name opens an empty slot, so both the name and the image start as null.
            ServiceAggregator edit = context.Builder.GetForPreset(null);
            PresetSettings settings = edit.PresetManager.GetSettings();
            Assert.Null(settings.Name);
            Assert.Null(settings.GetImage());
            settings.SetPresetName("Custom");
            settings.SetImage(new byte[] { 1, 2 });
            edit.PresetManager.Save();
            // A saved new preset is appended to the end of the list.
            Assert.Equal("Custom", Selector.GetPresetNames().Last());
            // A new preset starts from the current settings, not from the selected preset.
            Assert.Empty(Details("Custom"));
            Assert.Equal(new byte[] { 1, 2 }, context.Builder.GetForPreset("Custom").PresetManager.GetSettings().GetImage());
        }

        [Fact]
        public void CancellingAnEdit()
        {
            PresetManager manager = context.Builder.GetForPreset("Two up").PresetManager;
            // The change is made after the editor was opened, so Cancel discards it.
            Change("Two up", FeatureOptionType.Copies, (ushort)5);
            manager.Cancel();
            Assert.False(Details("Two up").ContainsKey(FeatureOptionType.Copies));
        }

        [Fact]
        public void DeletingAPreset()
        {
            context.Builder.GetForPreset("Two up").PresetManager.Delete();
            Assert.Equal(new[] { "Last used", "Eco", "Private" }, Selector.GetPresetNames());
            // Once a preset is deleted, opening an editor for that name throws.
            Assert.ThrowsAny<Exception>(() => context.Builder.GetForPreset("Two up"));
        }

        [Fact]
        public void AConfidentialPresetWithoutPasscodeAsksForIt()
        {
            // "Private" has no password, so options are returned with hold mode set to
            // confidential; Eco is not confidential and gets null.
            List<FeatureOptionInfo> options = Service.GetConfidentialPrintModeOptions(Selector.GetPreset("Private"));
            Assert.Equal((ushort)DevModeDef.HoldMode.ModeConf, options.Single(o => o.Type == FeatureOptionType.PrintModeData_wHoldMode).Value);
            Assert.Null(Service.GetConfidentialPrintModeOptions(Selector.GetPreset("Eco")));
            // Once a password is stored, no prompt options are needed and the result is null.
            Change("Private", FeatureOptionType.PrintModeData_szPassword, "1234");
            Assert.Null(Service.GetConfidentialPrintModeOptions(Selector.GetPreset("Private")));
        }

        [Fact]
        public void SavingThePrintTicketWithASelectedPreset()
        {
            Selector.SetSelectedPreset("Eco");
            Service.SaveDataToPrintTicket();
            // The ticket is read back from TouchBasedUI/PrintTicket.xml under the system temp
            // folder.
            var ticket = XDocument.Load(Path.Combine(Path.GetTempPath(), "TouchBasedUI", "PrintTicket.xml")).Root;
            // Looks up a Feature element by its TYPE attribute; Single throws if that feature is
            // missing or appears twice.
            Func<string, XElement> feature = type => ticket.Elements("Feature").Single(f => (string)f.Attribute("TYPE") == type);
            Assert.Equal("1", (string)feature("ftDuplex").Attribute("wDuplex"));
            // The preview layout is kept from the current settings.
            Assert.Equal("0", (string)feature("ftPreviewLayout").Attribute("VALUE"));
            // The first preset now holds the settings printed with.
            Assert.True(Selector.IsCurrentPreset("Eco"));
            // The first preset, read again from the driver, holds them too.
            context.Builder.GetForPreset(null).PresetManager.Cancel();
            Assert.Equal((ushort)1, Details("Last used")[FeatureOptionType.DuplexData_wDuplex]);
        }
    }
}
