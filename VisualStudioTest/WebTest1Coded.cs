/*
 * Runs a two-step coded web test: a GET of the shipment master page stores its hidden form fields
 * in the test context, then a POST sends those fields back to the management page and checks where
 * the response ends up. Because the enumerator yields one request at a time, the second request is
 * built only after the first has run and its extraction rule has filled the context.
 */
namespace VisualStudioTest
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Microsoft.VisualStudio.TestTools.WebTesting;
    using Microsoft.VisualStudio.TestTools.WebTesting.Rules;

    public class WebTest1Coded : WebTest
    {
        
        public WebTest1Coded()
        {
            // Sends credentials with each request instead of waiting for an authentication
            // challenge.
            this.PreAuthenticate = true;
        }

        public override IEnumerator<WebTestRequest> GetRequestEnumerator()
        {
            WebTestRequest request1 = new WebTestRequest("https://localhost:44300/ShipmentMaster");

            ExtractHiddenFields extractionRule1 = new ExtractHiddenFields();
            extractionRule1.Required = true;
            extractionRule1.HtmlDecode = true;
            // With the name "1", hidden fields are stored under "$HIDDEN1.<field>" keys, which the
            // POST body reads back; Required makes the request fail if none are found.
            extractionRule1.ContextParameterName = "1";

            request1.ExtractValues += new EventHandler<ExtractionEventArgs>(extractionRule1.Extract);
            yield return request1;
            request1 = null;
            FormPostHttpBody formBody1 = new FormPostHttpBody();

            // Runs only after request1 completes, so these context lookups depend on its
            // extraction having succeeded.
            FormPostParameter item1 = new FormPostParameter("__VIEWSTATE", this.Context["$HIDDEN1.__VIEWSTATE"].ToString());
            formBody1.FormPostParameters.Add(item1);

            formBody1.FormPostParameters.Add(new FormPostParameter("__VIEWSTATEGENERATOR", this.Context["$HIDDEN1.__VIEWSTATEGENERATOR"].ToString()));
            formBody1.FormPostParameters.Add(new FormPostParameter("__EVENTVALIDATION", this.Context["$HIDDEN1.__EVENTVALIDATION"].ToString()));

            WebTestRequest request2 = new WebTestRequest("https://localhost:44300/ShipmentMaster/ShipmentMasterMgmt");

            // The response passes only if it ends at the management page in Display mode.
            ValidateResponseUrl validationRule1 = new ValidateResponseUrl();
            validationRule1.ValidResponseUrl = "https://localhost:44300/ShipmentMaster/ShipmentMasterMgmt?mode=Display";

            request2.ValidateResponse += new EventHandler<ValidationEventArgs>(validationRule1.Validate);

            request2.Method = "POST";
            request2.ExpectedResponseUrl = "https://localhost:44300/ShipmentMaster/ShipmentMasterMgmt";
            request2.Body = formBody1;
            request2.Headers.Add(new WebTestRequestHeader("Accept-Language", "en-US"));
            request2.Encoding = System.Text.Encoding.GetEncoding("utf-8");
            request2.Headers.Add(new WebTestRequestHeader("Accept-Encoding", "gzip, deflate"));
            yield return request2;
            request2 = null;
        }
    }
}
