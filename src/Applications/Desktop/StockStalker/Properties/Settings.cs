using System.Configuration;

namespace GALTAVO.Applications.Desktop.StockStalker.Properties {
    internal sealed partial class Settings {
        /// <summary>
        /// Mono's ApplicationSettingsBase.GetPreviousVersion throws NotImplementedException, so the
        /// value is asked of the property's settings provider here, as .NET does.
        /// </summary>
        public new object GetPreviousVersion(string propertyName) {
            SettingsProperty oProperty = Properties[propertyName];
            IApplicationSettingsProvider oProvider = oProperty.Provider as IApplicationSettingsProvider;
            SettingsPropertyValue oValue = (oProvider == null ? null : oProvider.GetPreviousVersion(Context, oProperty));

            return (oValue == null ? null : oValue.PropertyValue);
        }
    }
}
