/*
 * Business-layer wrapper that asks the recon group store whether a group name is already taken
 * within an entity.
 */
using System;
using System.Windows.Forms;

namespace EvvaFen.BusinessLogic.ReconGroup
{
   class CReconGroupHandler
    {
        /// <summary>
        /// excludeReconGroupID lets one group be left out of the check. On any exception it shows
        /// an error box and returns false, so a failed lookup gives the same answer as a free name.
        /// </summary>
        static public bool CheckReconGroupNameExist(int entityID, int excludeReconGroupID, string checkReconGroupName)
        {
            try
            {
                Storage.ReconGroup.CReconGroupStore loReconGroupStore = new Storage.ReconGroup.CReconGroupStore();
                return loReconGroupStore.CheckReconGroupNameExist(entityID, excludeReconGroupID, checkReconGroupName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "Error CheckReconGroupNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }
    }
}
