/*
 * Drives the started program through its settings pages and its overview. The first test adds a
 * text property to the chimney record type on the settings and property settings pages and saves
 * it. It then starts again on object 100002 and finds an entry cell for that property in chimney
 * 61's panel. The second test points the program's Nominatim and Google URLs at a local HTTP
 * geocoder through environment variables and checks the coordinates the overview stores. It then
 * builds a heat map and a symbol map by picking values and searching the database. Each test's
 * finally block puts back the file, variables or listener it changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.Records.SCVisualizations;
using SketchChim.Pages;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// The started program's settings, property settings and overview pages.
    /// </summary>
    public class SettingsOverviewTests
    {
        /// <summary>
        /// The first test reads this file's text before it starts and puts it back afterwards, so
        /// later starts don't load the added property.
        /// </summary>
        private static readonly string SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "Settings.json");

        [Fact]
        public void APropertyAddedOnTheSettingsPagesShowsInThePanelAfterANewStart()
        {
            // Null when no settings file exists; the finally block then deletes the file instead
            // of rewriting it.
            var before = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
            try
            {
                StartedProgram.Run(new string[0], async host =>
                {
                    // The settings page is opened through the controller, then found among the
                    // host's views by type.
                    SketchDataObjekt.Controller.HandleAction(SketchChim.ConstSCViewType.SETTINGS, null);
                    var settings = host.Views.OfType<SettingsPage>().Single();
                    // A chimney's property, its name typed into the page's entry.
                    settings.FindByName<Picker>("RecordTypes").SelectedItem = host.Data.VMsettings.RecordTypes.Single(t => t.Reference == StaticPropInfo.REC_RAUCHFANG);
                    // The property settings page takes the record type chosen in the picker above,
                    // so the picker has to be set first.
                    settings.AddProperty(null, EventArgs.Empty);
                    var props = host.Views.OfType<PropertySettingsPage>().Single();
                    var vm = host.Data.VMpropsettings;
                    ((Grid)props.Content).Children.OfType<Entry>().Single().Text = "Kehrtermin";
                    // Picks the first type whose system type is string; the second run asserts
                    // this same type on the panel cell.
                    vm.SelectedPropertyDescriptor.Typ = vm.MTypes.First(t => t.SytemType == typeof(string));
                    props.AddAppearance(null, EventArgs.Empty);
                    // The appearance just added is the last in the list; ON_PROPERTYVIEW is the
                    // one the second run expects the panel to show.
                    vm.SelectedPropertyDescriptor.Appearances.Last().Type = Appearance.APPEARANCETYPES.First(t => t.appearance == AppearanceEnum.ON_PROPERTYVIEW);
                    // The property is saved into the settings before SaveSettings writes them.
                    props.SaveProperty(null, EventArgs.Empty);
                    settings.SaveSettings(null, EventArgs.Empty);
                    // Nothing here is awaited, but the callback must still return a task.
                    await Task.CompletedTask;
                });

                // A new start: the chimney's panel shows it as a text.
                StartedProgram.Run(new[] { "100002" }, async host =>
                {
                    // The canvas has to be laid out and painting before a tap can reach a record.
                    await SketchTests.Show(host);
                    await SketchTests.TapOn(host, SketchDataObjekt.GetRecordsAsList().OfType<SCRauchfangRecord>().Single(r => r.GetId() == 61));
                    // Cell polls for up to two seconds until the panel lists the property, then
                    // builds that cell from the panel's template.
                    var cell = await SketchTests.Cell<Entry>(host, "Kehrtermin");
                    Assert.Equal(typeof(string), ((SCProperty)cell.BindingContext).Typ);
                    // Its other values as without the saved settings: the fuel of its fireplace, the
                    // second diameter's default.
                    Assert.Equal(new object[] { "F", 0f }, new[] { "Brennstoffart", "Durchmesser2" }.Select(n => host.Data.VMmain.PropView.Properties.Single(p => p.Name.ToString() == n).Value));
                });
            }
            finally
            {
                // Runs even when an assertion failed, so a failed run leaves the settings as it
                // found them.
                if (before != null)
                    File.WriteAllText(SettingsFile, before);
                else
                    File.Delete(SettingsFile);
            }
        }

        /// <summary>
        /// Geocoders on this machine, answering as Nominatim and Google do: the places they know by
        /// street, a little beside the coordinates the database holds for them.
        /// </summary>
        private static HttpListener Geocoder(out string url)
        {
            // Port 0 makes the operating system choose a free port; the listener only reads that
            // number and is then stopped.
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            var listener = new HttpListener();
            // HttpListener needs the trailing slash that the URL ends with.
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(async () =>
            {
                // Serves requests until the test's finally block calls listener.Stop.
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    // Nominatim knows two of the streets, Google the third.
                    var query = context.Request.QueryString["q"] ?? context.Request.QueryString["address"] ?? "";
                    // The /search path gets answers in the Nominatim format and any other path
                    // gets the Google format. For example, "Kaminweg,..." sent to /search gets
                    // "[]", while the same query on another path gets a result.
                    var answer = context.Request.Url.AbsolutePath == "/search"
                        ? (query.StartsWith("Rauchfangkehrergasse,") ? "[{\"lat\":\"48.2085\",\"lon\":\"16.3741\"}]"
                            : query.StartsWith("Hauptplatz,") ? "[{\"lat\":\"48.2049\",\"lon\":\"15.6258\"}]" : "[]")
                        : query.StartsWith("Kaminweg,") ? "{\"results\":[{\"geometry\":{\"location\":{\"lat\":48.1953,\"lng\":16.3623}}}]}" : "{\"results\":[]}";
                    // The body is written as UTF-8 and the response is closed to finish the
                    // request.
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        /// <summary>
        /// Picks a value in the overview's property view as the user does.
        /// </summary>
        private static async Task Pick(VMOverview vm, string property, string value)
        {
            // The cast and Single throw if the property is missing or isn't a picker, which makes
            // the test fail at that step.
            var picker = (SCPicker)vm.PropView.Properties.Single(p => p.Name.ToString() == property);
            // Matches the display value exactly; First throws when no entry matches.
            picker.Chosen = picker.ChosenFrom.First(d => (string)d.Value == value);
            // Lets continuations run after setting Chosen before the caller goes on.
            await Task.Yield();
        }

        [Fact]
        public void TheOverviewGeocodesTheObjectsAndItsHeatAndSymbolMapsShowThoseFoundInTheDatabase()
        {
            // Both geocoder URLs are set before the program starts.
            var listener = Geocoder(out var url);
            Environment.SetEnvironmentVariable("SKETCHCHIM_NOMINATIM_URL", url);
            Environment.SetEnvironmentVariable("SKETCHCHIM_GOOGLE_MAPS_URL", url);
            try
            {
                StartedProgram.Run(new string[0], async host =>
                {
                    host.Data.VMol.OpenOverview();
                    var vm = host.Data.VMoverview;
                    // The overview geocodes the database's objects here; the assertions below read
                    // the coordinates it stored.
                    await vm.GetOpenStreetMapData();

                    // The database's objects, which the overview took in and geocoded: the geocoders'
                    // coordinates in place of the database's.
                    var objekte = SketchDataObjekt.Dbrh.Scovos.ToDictionary(o => o.Nummer);
                    // All three objects are expected, compared in number order.
                    Assert.Equal(new[] { "100001", "100002", "100003" }, objekte.Keys.OrderBy(n => n));
                    Assert.Equal(48.2085, objekte["100001"].Latitude);
                    Assert.Equal(15.6258, objekte["100003"].Longitude);
                    // Nominatim doesn't know it: Google's answer.
                    Assert.Equal(48.1953, objekte["100002"].Latitude);
                    // 100002 only starts with Kaminweg, which the Google branch answers, so both
                    // its coordinates come from that answer.
                    Assert.Equal(16.3623, objekte["100002"].Longitude);

                    var scov = vm.OverviewData;
                    // The overview page's list named data; its templated cells hold the buttons
                    // tapped below.
                    var cells = ((Xamarin.Forms.ITemplatedItemsView<Xamarin.Forms.Cell>)host.Views.OfType<OverviewPage>().Single().FindByName("data")).TemplatedItems;
                    foreach (var map in new[] { MENUACTIONID.SWITCH_HEATMAP, MENUACTIONID.SWITCH_SYMBOLMAP })
                    {
                        // The map from the overview's menu, a symbol on the objects' numbers, search.
                        vm.TemplateAction(scov.Templates.OfType<SCMAddRecord>().Single(t => t.ActionId == map));
                        // Single throws if the cell list does not hold exactly one such button.
                        var add = cells.Cast<object>().OfType<Xamarin.Forms.ViewCell>().Select(c => c.View).OfType<Xamarin.Forms.Button>().Single(b => b.Text == "Symbol Hinzufügen");
                        ((Xamarin.Forms.IButtonController)add).SendClicked();
                        await Task.Yield();
                        await Pick(vm, "Select1XXXFrom", "Objekte");
                        await Pick(vm, "Select1XXXName", "Nummer");
                        await vm.SearchDB();

                        // Keyed by latitude, so two shown records at the same latitude would make
                        // ToDictionary throw.
                        var points = scov.GetShownRecordsOfType<SCOVRecordFields>().ToDictionary(r => r.Val("LATITUDE"));
                        if (map == MENUACTIONID.SWITCH_HEATMAP)
                        {
                            // The heat map joins fireplace, chimney and measurement: only 100002 has them.
                            Assert.Equal(new[] { 48.1951f }, points.Keys);
                            // The heat map shows one point, from object 100002's record with id
                            // 12.
                            Assert.Equal(12, points[48.1951f].SCOVId);
                            Assert.Equal(17, scov.Colors.Count);

                            // A filter on a text field: all but the shops, which keeps 100002.
                            var filter = cells.Cast<object>().OfType<Xamarin.Forms.ViewCell>().Select(c => c.View).OfType<Xamarin.Forms.Button>().Single(b => b.Text == "Filter Hinzufügen");
                            ((Xamarin.Forms.IButtonController)filter).SendClicked();
                            await Task.Yield();
                            // A filter reads From, Name, Op and Value; the value is typed, not
                            // picked.
                            await Pick(vm, "Filter1XXXFrom", "Objekte");
                            await Pick(vm, "Filter1XXXName", "Objekttyp");
                            await Pick(vm, "Filter1XXXOp", "!=");
                            vm.PropView.Properties.Single(p => p.Name.ToString() == "Filter1XXXValue").Value = "Gewerbe";
                            // The search runs again with the filter; 100002 stays shown, so the
                            // point is unchanged.
                            await vm.SearchDB();
                            Assert.Equal(new[] { 48.1951f }, scov.GetShownRecordsOfType<SCOVRecordFields>().Select(r => r.Val("LATITUDE")));
                        }
                        else
                        {
                            // The symbol map shows one point per object, ordered by latitude.
                            Assert.Equal(new[] { 48.1951f, 48.2047f, 48.2082f }, points.Keys.OrderBy(k => k));
                            Assert.Equal(15.6256f, points[48.2047f].Val("LONGITUDE"));
                            // A single colour for the symbol map, against the heat map's
                            // seventeen.
                            Assert.Equal(new[] { "#ff0000" }, scov.Colors);
                        }
                    }
                });
            }
            finally
            {
                Environment.SetEnvironmentVariable("SKETCHCHIM_NOMINATIM_URL", null);
                Environment.SetEnvironmentVariable("SKETCHCHIM_GOOGLE_MAPS_URL", null);
                // Stopping the listener ends the loop in the background task.
                listener.Stop();
            }
        }
    }
}
