/*
 * Builds the services for one printer around a single driver handler: the constraint checker and
 * the feature service share it, the feature service reads the embedded feature tree and then the
 * driver's data, and the aggregator gets these instances.
 */
using System.Xml.Linq;
using TouchBasedUI.Common.Services;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// What the program starts with for one printer: the driver's settings loaded, the feature
    /// tree read, and the services joined in an aggregator.
    /// </summary>
    public class StartupContext
    {
        public ServiceAggregator Aggregator { get; private set; }
        public AggregatorBuilder Builder { get; private set; }

        public StartupContext(string printerName)
        {
            var handler = new FeatureHandlerService(printerName);
            var constraints = new FeatureConstraints(handler);
            var service = new FeatureService(handler, constraints);
            // GetManifestResourceStream gives null when no resource has this name, and
            // XDocument.Load then throws.
            using (var stream = typeof(StartupContext).Assembly.GetManifestResourceStream("TouchBasedUI.Common.FeatureTree.xml"))
            {
                service.LoadFeatureTree(XDocument.Load(stream));
            }
            service.LoadData();
            var lang = new LangService(handler);
            Builder = new AggregatorBuilder(handler, service, lang, constraints);
            // The one FeatureService instance serves as BatchUpdate, Service and PresetSelector,
            // so all three share its state.
            Aggregator = new ServiceAggregator
            {
                BatchUpdate = service,
                Service = service,
                PresetSelector = service,
                LangService = lang,
                ConstraintService = constraints,
            };
        }
    }
}
