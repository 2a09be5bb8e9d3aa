/*
 * A user as listed, with contact details and the last update time; unlike the other view models,
 * its properties are named in camelCase.
 */
using System;

namespace MileDor.ClientSide.Pages.Users.Repository.DTOs
{
    public class User_ViewModel
    {
        public string id { get; set; }
        public string userName { get; set; }
        public string email { get; set; }
        public string phoneNumber { get; set; }
        public string firstNameAndLastName { get; set; }
        public string userTellNumber { get; set; }
        public DateTime updateDate { get; set; }
    }
}
