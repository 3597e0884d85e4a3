/*
 * Sends an XML request string to the test web service of the open knowledge base and returns the
 * reply string. The URL is the working model environment's WebRoot with "agxunit2webservice.aspx"
 * appended. A new service proxy is created for every call.
 */
using System;
using Artech.Elderen.Common;
using Artech.Architecture.UI.Framework.Services;
using Artech.Common.Properties;
using Fenvirix.Packages.GXUnit2.localhost;

namespace Fenvirix.Packages.GXUnit2.GXComponent
{
    class Consumer
    {
        private static Consumer instance = null;
        public static Consumer getInstance()
        {
            if (instance == null) 
                instance = new Consumer();
            return instance;
        }

        public string executeWebService(string xmlRequest)
        {
            GxModel model = UIServices.KB.CurrentKB.WorkingModel.GetAs<GxModel>();

            string webRoot = PropertyAccessor.GetPropertyValue(model.Environment, "WebRoot");

            GXUnit2WebService ws = new GXUnit2WebService();

            // No separator is inserted, so the WebRoot value is used as the exact prefix of the
            // page name.
            ws.Url = webRoot + "agxunit2webservice.aspx";

            string result = ws.Execute(xmlRequest);

            return result;
        }

        
    }
}
