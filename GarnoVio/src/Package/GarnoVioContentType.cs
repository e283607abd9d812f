/*
 * Lists content types, each distinct member tagged through TStringValue with its media-type
 * string.
 */
using GarnoVio.Package;

namespace GarnoVio.Package
{
    /// <summary>
    /// application_xml is tagged with a text/xml string, and the aliases below equal
    /// application_json without a tag of their own.
    /// </summary>
    public enum GarnoVioContentType { [TStringValue("application/json")] application_json
                               , [TStringValue("application/x-www-form-urlencoded")] application_x_www_form_urlencoded
                               , [TStringValue("text/xml;charset=utf-8")] application_xml
                               // Other spellings of application/json used by callers.
                               , ApplicationJson = application_json, Json = application_json, JSON = application_json, CONTENTTYPE_JSON = application_json
                                }
}
