/*
 * Reads saved database connection settings for two applications from keys under HKEY_CURRENT_USER.
 * Two static properties report whether each key exists. The other two build a new
 * DatabaseConnectionProperties on every access, reopening the key each time. All four share the
 * private helpers, which open a key by its path.
 */
using Microsoft.Win32;

namespace AuditLogViewer.Persistence
{
    class RegisterReader
    {
        private const string KontoRegisterKey = @"SOFTWARE\Elravik\Elravik Konto\";
        private const string BokslutRegisterKey = @"SOFTWARE\Elravik\Elravik Bokslut\";
        public static bool IsKontoInRegistry => IsKeyInRegistry(KontoRegisterKey);
        public static bool IsBokslutInRegistry => IsKeyInRegistry(BokslutRegisterKey);
        /// <summary>
        /// Returns null when the key is absent, so callers check IsKontoInRegistry or test for null
        /// first.
        /// </summary>
        public static DatabaseConnectionProperties KontoConnectionProperties => ReadConnectionPropertiesFromRegistry(KontoRegisterKey);
        public static DatabaseConnectionProperties BokslutConnectionProperties => ReadConnectionPropertiesFromRegistry(BokslutRegisterKey);

        private static bool IsKeyInRegistry(string key)
        {
            using (var registryKey = Registry.CurrentUser.OpenSubKey(key))
            {
                return registryKey != null;
            }
        }

        private static DatabaseConnectionProperties ReadConnectionPropertiesFromRegistry(string key)
        {
            using (var registryKey = Registry.CurrentUser.OpenSubKey(key))
            {
                if (registryKey == null)
                {
                    return null;
                }

                // GetValue returns null for a missing value, and ToString on that throws, so
                // ConnServer and ConnDatabase must exist. Timeout is not read and stays at 30.
                var connProp = new DatabaseConnectionProperties
                {
                    Server = registryKey.GetValue("ConnServer").ToString(),
                    Database = registryKey.GetValue("ConnDatabase").ToString(),
                };

                // Convert.ToBoolean gives true for a stored nonzero number or the string "True". A
                // missing value gives false, which picks the user name branch.
                if (System.Convert.ToBoolean(registryKey.GetValue("ConnUseWA")))
                {
                    connProp.UseWindowsAuthentication = true;
                }
                else
                {
                    connProp.UseWindowsAuthentication = false;
                    // ConnUserName and ConnPassword are read only here, and then both must exist.
                    connProp.UserName = registryKey.GetValue("ConnUserName").ToString();
                    connProp.Password = registryKey.GetValue("ConnPassword").ToString();
                }

                return connProp;
            }
        }
    }
}
