/*
 * Plain address record of five strings, none of them validated or required here.
 */
namespace Nornetix.Core.Data.Events
{
    public class Address
    {
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Location { get; set; }
    }
}
