/*
 * Loads the column settings of one recon group through the storage layer. Any failure is shown in
 * an error box instead of being thrown.
 */
using EvvaFen.Storage.ColumnSetting;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.ColumnSetting
{
    class CColumnSettingHandler
    {
        public static List<CColumnSetting.ColumnSetting> GetColumnsSettings(int reconGroupID)
        {
            try
            {
                CColumnSettingStore store = new CColumnSettingStore();
                return store.GetColumnsSettings(reconGroupID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetColumnsSettings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached only after a failure, so callers get null rather than an empty list.
            return null;
        }
    }
}
