/*
 * Holds the settings for one outgoing API call as plain settable properties: path, parameters,
 * method, token mode, headers, modified-since date, version, body and query values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace App
{
 internal sealed class ApiRequest
 {
  public string ActionPath { get; set; }
  public string[] Parameters { get; set; }
  public string Method { get; set; }
  public Mode UseToken { get; set; }
  public Dictionary<string, string> Headers { get; set; }
  public DateTime? IfModifiedSince { get; set; }
  public decimal ApiVersion { get; set; }
  public object PostData { get; set; }
  public Dictionary<string, string> QueryStringParameters { get; set; }

  internal ApiRequest()
  {
   // Reading with the invariant culture means a '.' in the resource value is taken as the decimal
   // separator whatever the machine's locale.
   ApiVersion = Convert.ToDecimal(Properties.Resources.DefaultApiVersion, CultureInfo.InvariantCulture);
   // Both dictionaries start empty rather than null, so callers can add entries to them directly.
   Headers = new Dictionary<string, string>();
   QueryStringParameters = new Dictionary<string, string>();
  }
 }
}
