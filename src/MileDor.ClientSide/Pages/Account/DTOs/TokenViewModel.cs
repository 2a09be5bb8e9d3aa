/*
 * Two plain data holders: one carries a single token string, the other a success flag, score,
 * action, challenge time and hostname.
 */
using MileDor.ClientSide.Resources;
using System.ComponentModel.DataAnnotations;

namespace MileDor.ClientSide.Pages.Account.DTOs
{
    public class TokenViewModel
    {
        public string Token { get; set; }
    }


    public class GoogleREspo
    {
        public bool success { get; set; }
        public double score { get; set; }
        public string action { get; set; }
        public DateTime challenge_ts { get; set; }
        public string hostname { get; set; }
    }

}
