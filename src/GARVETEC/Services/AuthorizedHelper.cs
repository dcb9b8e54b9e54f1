/*
 * Result codes of the web service that the pages compare by name.
 */
namespace GARVETEC.Services
{
    public enum AuthorizedHelper
    {
        Success = 0,
        un_authorized = 20,
        image_too_big = 24
    }
}
