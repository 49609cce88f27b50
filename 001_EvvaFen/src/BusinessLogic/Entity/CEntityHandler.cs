/*
 * Entity queries passed through to the storage layer: uniqueness checks for entity number and
 * name, and the full entity list. Each call catches its own failure, shows it in an error box and
 * returns a fallback value instead of throwing.
 */
using System;
using System.Collections.Generic;
using EvvaFen.Storage.Entity;
using System.Windows.Forms;
using static EvvaFen.BusinessLogic.Entity.CEntity;

namespace EvvaFen.BusinessLogic.Entity
{
    class CEntityHandler
    {
        public static bool CheckEntityNoExist(int excludeEntityID, string checkEntityNo)
        {
            try
            {
                CEntityStore store = new CEntityStore();
                return store.CheckEntityNoExist(excludeEntityID, checkEntityNo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckEntityNoExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // A failed query returns false, the same answer as no match, so callers cannot tell
            // the two apart.
            return false;
        }

        public static bool CheckEntityNameExist(int excludeEntityID, string checkEntityName)
        {
            try
            {
                CEntityStore store = new CEntityStore();
                return store.CheckEntityNameExist(excludeEntityID, checkEntityName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error CheckEntityNameExist", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return false;
        }

        public static List<Entities> GetEntities()
        {
            List<Entities> entities = new List<Entities>();

            try
            {
                CEntityStore store = new CEntityStore();
                entities = store.GetEntities();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error GetEntities", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Empty when loading failed, because the store result never replaced the new list.
            return entities;
        }
    }
}
