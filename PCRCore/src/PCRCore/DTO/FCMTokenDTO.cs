/*
 * Holds an FCM token. It can be built empty, or by Json.NET through the marked constructor.
 */
using Newtonsoft.Json;

namespace PCRCore.DTO
{
    public class FCMTokenDTO
    {
        public string Token { get; set; }

        public FCMTokenDTO() { }

        [JsonConstructor]
        public FCMTokenDTO(string token)
        {
            Token = token;
        }
    }
}
