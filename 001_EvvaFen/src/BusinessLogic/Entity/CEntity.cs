/*
 * Plain record for one entity: its ID, name and number, plus the company name and address fields.
 * It holds data only.
 */
namespace EvvaFen.BusinessLogic.Entity
{
    class CEntity
    {
        public class Entities
        {
            public int EntityID { get; set; }
            public string EntityName { get; set; }
            public string EntityNo { get; set; }
            public string CompanyName { get; set; }
            public string Adress1 { get; set; }
            public string Adress2 { get; set; }
            public string ZipCode { get; set; }
            public string City { get; set; }
        }
    }
}
