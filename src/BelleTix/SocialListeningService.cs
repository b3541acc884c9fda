/*
 * After a user registers, loads the social-listening script rows for the user's tenant and runs
 * them one at a time. Each script names a property of the registration object. The web service
 * call happens only when that property has a non-empty value. The call is a GET built from the
 * script's host, URL pattern, folder and script-name pattern.
 */
using AutoMapper;
using ISOMSightRepositories;
using IBelleTix;
using SOMSightModels;
using SOMSightModels.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BelleTix
{
    public class SocialListeningService : ISocialListeningService
    {
        private readonly ISocialListeningRepository socialListeningRepository;

        public SocialListeningService(ISocialListeningRepository pSocialListeningRepository)
        {
            socialListeningRepository = pSocialListeningRepository;
        }

        public async Task GenerateInfoSocialListening(UserRegisterDTO userInfo)
        {
            // The mapped sequence is copied into a list so that its count can be checked before
            // the loop.
            List<ScriptsSocialListeningDTO> listScriptsSL = Mapper.Map<IEnumerable<NS_TblScriptsSocialListening>, IEnumerable<ScriptsSocialListeningDTO>>(await socialListeningRepository.GetAllScriptsByTenantIdAsync(userInfo.TenantId)).ToList();

            if (listScriptsSL.Count > 0)
            {
                foreach (var item in listScriptsSL)
                {
                    // Scripts are awaited one after another, so a failing call stops the remaining
                    // scripts.
                    await CallScriptWebService(userInfo, item);
                }
            }
        }


        public async Task CallScriptWebService(UserRegisterDTO user, ScriptsSocialListeningDTO script)
        {
            // Reflection lookup of the property named by `FieldName`. The name must match a public
            // property of the user DTO exactly, or the lookup yields no property to read.
            var valueValidate = GetPropValue(user, script.FieldName);
            if (!string.IsNullOrEmpty(valueValidate?.ToString()))
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.BaseAddress = new Uri(script.HostWebService);
                    // `{0}` in the script-name pattern becomes the user id. The URL pattern then
                    // takes the folder as `{0}` and that name as `{1}`, relative to the host base
                    // address.
                    var ScriptName = string.Format(script.ScriptName, user.UserId.ToString());
                    using (var _response = await httpClient.GetAsync(string.Format(script.UrlWebService, script.FolderScript, ScriptName)))
                    {
                        // A non-success status throws `HttpRequestException`, which propagates to
                        // the caller.
                        _response.EnsureSuccessStatusCode();
                    }
                }
            }
        }

        private static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
    }
}
