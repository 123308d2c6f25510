/*
 * Talks to a captcha web service over HTTP. GetCaptchaAsync posts a creation request built from
 * its arguments and returns the deserialized quiz. ValidateAsync posts an answer and returns the
 * service's boolean verdict. Both build a new HttpClient per call on the stored base address.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace SELBEVAN.Captcha.Client.Default
{
	public class CaptchaClient
	{
        public CaptchaClient(string baseAddr)
		{
            this._baseAddr = baseAddr;
		}

        public async Task<CaptchaQuiz> GetCaptchaAsync(int iconsMinCount, int iconsMaxCount, TimeSpan cacheDuration, bool isEnglish)
        {
            // The constructor does not check the address, so an invalid or relative one throws
            // here, at call time.
            using var client = new HttpClient() { BaseAddress = new Uri(this._baseAddr) };
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            using var resp = await client.PostAsync(this._apiCreateAddr, new StringContent(JsonConvert.SerializeObject(new CaptchaRequest
            {
                CacheDuration = cacheDuration,
                IconsMaxCount = iconsMaxCount,
                IconsMinCount = iconsMinCount,
                IsEnglish = isEnglish
            }), Encoding.UTF8, "application/json"));
            if(resp.IsSuccessStatusCode)
            {
                var respTxt = await resp.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<CaptchaQuiz>(respTxt);
            }
            // Any non-success status becomes a plain Exception whose message is the response body.
            var err = await resp.Content.ReadAsStringAsync();
            throw new Exception(err);
        }

        public async Task<bool> ValidateAsync(CaptchaAnswer answer)
        {
            using(var client = new HttpClient() { BaseAddress = new Uri(this._baseAddr) })
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                using var resp = await client.PostAsync(this._apiValidateAddr, new StringContent(JsonConvert.SerializeObject(answer), Encoding.UTF8, "application/json"));
                if(resp.IsSuccessStatusCode)
                {
                    var txt = await resp.Content.ReadAsStringAsync();
                   return JsonConvert.DeserializeObject<bool>(txt);
                }
                // Unlike creation, a non-success status counts as a wrong answer instead of
                // throwing.
                return false;
            }
        }

        private string _baseAddr;
        /// <summary>
        /// Relative paths; if the base address lacks a trailing slash, its last segment is replaced
        /// when combined.
        /// </summary>
        private string _apiCreateAddr = "api/captcha/default/create";
        private string _apiValidateAddr = "api/captcha/default/validate";
	}
}
