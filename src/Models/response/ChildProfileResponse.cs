/*
 * Response wrapper whose kidProfile JSON field holds the child profile DTO that getWinProfile
 * returns.
 */
using LockyWinBlocker.Models.dto;
using Newtonsoft.Json;

namespace LockyWinBlocker.Models.response
{
    class ChildProfileResponse
    {
        [JsonProperty("kidProfile")]
        public ChildProfileDto kidProfile { get; set; }

        public ChildProfileResponse() { }
    }
}
