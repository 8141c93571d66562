using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serialization;

namespace Eleven.DAL.Kinvey
{
    /// <summary>
    /// Writes request bodies with Json.NET, so the data classes' JSON names are kept.
    /// </summary>
    public class JsonNetSerializer : IRestSerializer
    {
        public string ContentType { get; set; } = "application/json";

        public DataFormat DataFormat => DataFormat.Json;

        public string[] SupportedContentTypes => new[] { "application/json" };

        public string Serialize(object obj) => JsonConvert.SerializeObject(obj);

        public string Serialize(Parameter bodyParameter) => Serialize(bodyParameter.Value);

        public T Deserialize<T>(IRestResponse response) => JsonConvert.DeserializeObject<T>(response.Content);
    }
}
