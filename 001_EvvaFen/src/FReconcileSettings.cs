using System.Windows.Forms;

namespace EvvaFen
{
    /// <summary>
    /// The recon group's deviation settings for reconciling by hand: the largest deviation allowed
    /// and whether the deviation transaction takes its information from the newest transaction.
    /// </summary>
    public partial class FReconcileSettings : Form
    {
        private readonly int reconGroupID;

        public FReconcileSettings(int reconGroupID)
        {
            this.reconGroupID = reconGroupID;
        }

        public decimal DeviationLimit { get; private set; }

        public bool DeviationTransInfoFromNewest { get; private set; }
    }
}
