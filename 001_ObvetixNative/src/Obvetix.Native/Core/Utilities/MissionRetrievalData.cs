namespace Obvetix.Native.Core.Utilities
{
    /// <summary>
    /// The brand and mission a mission deep link points at.
    /// </summary>
    public class MissionRetrievalData
    {
        public MissionRetrievalData(Guid brandID, Guid missionID)
        {
            BrandID = brandID;
            MissionID = missionID;
        }

        public Guid BrandID { get; set; }

        public Guid MissionID { get; set; }
    }
}
