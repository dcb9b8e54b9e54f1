/*
 * Calls the web service. A call posts its body as JSON to BaseAddress + folder/file and reads the
 * JSON answer. BaseAddress is a setting that the platform project passes in at start; uploaded
 * images are served under ImageUrl on the same address.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GARVETEC.Services
{
    public class ApiService
    {
        static readonly HttpClient client = new HttpClient();
        static string baseAddress = "http://127.0.0.1:8080/";

        /// <summary>The web service's address; a missing final '/' is added.</summary>
        public static string BaseAddress
        {
            get => baseAddress;
            set => baseAddress = value.EndsWith("/") ? value : value + "/";
        }

        /// <summary>The folder of uploaded images; an image name that the service returns is appended to it.</summary>
        public static string ImageUrl => BaseAddress + "admin/uploads/";

        /// <summary>The address of the app developer's record, when the platform project points it elsewhere than the page's own.</summary>
        public static string DeveloperAddress { get; set; }

        public async Task<TResponse> GetOneWithPost<TResponse, TRequest>(TRequest body, string folder, string file)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (HttpResponseMessage response = await client.PostAsync(BaseAddress + folder + "/" + file, content))
            {
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<TResponse>(await response.Content.ReadAsStringAsync());
            }
        }

        public async Task<T> GenericGetOne<T>(string url)
        {
            using (HttpResponseMessage response = await client.GetAsync(url))
            {
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
