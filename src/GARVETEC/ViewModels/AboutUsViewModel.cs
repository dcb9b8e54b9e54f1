/*
 * Fetches the about text by posting an empty string body to the web service's get_about.php. It
 * never returns null: a null response and any exception both yield a new, empty AboutUsModel.
 */
using System;
using System.Threading.Tasks;
using GARVETEC.Models;
using GARVETEC.Services;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace GARVETEC.ViewModels
{
    public class AboutUsViewModel
    {
        public async Task<AboutUsModel> GetAboutUs()
        {
            try
            {
                ApiService apiService = new ApiService();

                AboutUsModel response = await apiService.GetOneWithPost<AboutUsModel, string>("", "webservice", "get_about.php");

                if (response != null)
                {
                    return response;
                }
                else
                {
                    return new AboutUsModel();
                }
            }
            catch (Exception ex)
            {
                return new AboutUsModel();
            }
        }
    }
}
