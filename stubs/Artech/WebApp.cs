// Stand-in for the IDE's build and for the KB's generated web application: a SOAP procedure is
// deployed to a local HTTP listener under the environment's WebRoot, which serves it from the
// time the KB opens. Procedures run by their source (each line "&Var = expression", or
// "Proc.Call(&A, &B)"), computed with DataTable.Compute; the generated GXUnit2WebService is
// answered as its generated source says.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Properties;
using Artech.Elderen.Common;
using Artech.Elderen.Common.CustomTypes;
using Artech.Elderen.Common.Objects;
using Artech.Udm.Framework;

namespace Artech.Elderen.Common.Services
{
    public static class ElderenUIServices
    {
        private static readonly BuildService build = new BuildService();
        public static BuildService Build { get { return build; } }
    }

    /// <summary>Builds procedures: a SOAP one is deployed to the KB's web application.</summary>
    public class BuildService
    {
        public bool IsBuilding { get; private set; }

        public void Build(EntityKey key)
        {
            IsBuilding = true;
            try
            {
                KBObject obj = Artech.Architecture.UI.Framework.Services.UIServices.KB.CurrentModel.Objects.Get(key);
                Procedure proc = obj as Procedure;
                CommonServices.Output.AddLine("Building " + obj.Name);
                if (proc != null && "SOAP".Equals(proc.GetPropertyValue<string>("CALL_PROTOCOL"), StringComparison.OrdinalIgnoreCase))
                {
                    // Unlike the IDE's build, which generates code for the procedure, this stub
                    // only copies the current source into the DeployedSource property; that
                    // property decides whether the web application serves the procedure and
                    // whether it is answered as the generated service.
                    proc.SetPropertyValue(KBWebApplication.DeployedSource, proc.ProcedurePart.Source);
                    KBWebApplication.Start(proc.Model.KB);
                    CommonServices.Output.AddLine(proc.Name + " deployed at " + KBWebApplication.Address(proc));
                }
                obj.Model.KB.Save();
            }
            finally
            {
                IsBuilding = false;
            }
        }
    }

    /// <summary>The KB's web application: deployed SOAP procedures served over HTTP.</summary>
    public static class KBWebApplication
    {
        public const string DeployedSource = "DeployedSource";
        private static HttpListener listener;
        private static KnowledgeBase served;

        public static string Address(Procedure proc)
        {
            return PropertyAccessor.GetPropertyValue(proc.Model.KB.Environment, "WebRoot") + "a" + proc.Name.ToLowerInvariant() + ".aspx";
        }

        /// <summary>Listens at the KB's WebRoot; a KB with no WebRoot, or one already served, is left as it is.</summary>
        public static void Start(KnowledgeBase kb)
        {
            string root = PropertyAccessor.GetPropertyValue(kb.Environment, "WebRoot");
            if (served == kb || string.IsNullOrEmpty(root))
                return;
            Stop();
            try
            {
                listener = new HttpListener();
                listener.Prefixes.Add(root);
                listener.Start();
                served = kb;
                HttpListener current = listener;
                Thread thread = new Thread(() => Serve(current, kb)) { IsBackground = true, Name = "KB web application" };
                thread.Start();
            }
            catch (Exception e)
            {
                listener = null;
                CommonServices.Output.AddErrorLine("The web application cannot listen at " + root + ": " + e.Message);
            }
        }

        public static void Stop()
        {
            if (listener != null)
                listener.Close();
            listener = null;
            served = null;
        }

        private static void Serve(HttpListener current, KnowledgeBase kb)
        {
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context, kb);
            }
        }

        private static void Answer(HttpListenerContext context, KnowledgeBase kb)
        {
            string page = context.Request.Url.Segments.Last().ToLowerInvariant();
            Procedure proc = Procedure.GetAll(kb.WorkingModel).FirstOrDefault(p =>
                ("a" + p.Name.ToLowerInvariant() + ".aspx") == page && p.GetPropertyValue<string>(DeployedSource) != null);
            string body;
            try
            {
                if (proc == null)
                {
                    context.Response.StatusCode = 404;
                    body = "";
                }
                else
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    body = Soap.Answer(proc, request);
                    context.Response.ContentType = "text/xml; charset=utf-8";
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                context.Response.ContentType = "text/xml; charset=utf-8";
                body = Soap.Fault(e.Message);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>SOAP 1.1, document/literal wrapped: the parameters are the wrapper's elements.</summary>
    public static class Soap
    {
        private const string Envelope = "http://schemas.xmlsoap.org/soap/envelope/";

        public static string Answer(Procedure proc, XmlDocument request)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
            ns.AddNamespace("soap", Envelope);
            XmlElement wrapper = request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
            Dictionary<string, string> inputs = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (XmlElement e in wrapper.ChildNodes.OfType<XmlElement>())
                inputs[e.LocalName] = e.InnerText;

            List<Parameter> parameters = proc.GetSignatures().SelectMany(s => s.Parameters).ToList();
            Dictionary<string, string> outputs;
            string source = proc.GetPropertyValue<string>(KBWebApplication.DeployedSource);
            if (source.StartsWith("&readXML.OpenFromString(&request)"))
                outputs = new Dictionary<string, string> { { "response", GeneratedService.Execute(proc.Model, source, inputs.ContainsKey("request") ? inputs["request"] : "") } };
            else
            {
                object[] args = parameters.Select(p => Runner.FromString(inputs.ContainsKey(p.Object.Name) ? inputs[p.Object.Name] : "", p.Object)).ToArray();
                object[] result = Runner.Call(proc, args);
                outputs = new Dictionary<string, string>();
                for (int i = 0; i < parameters.Count; i++)
                    if (parameters[i].Accessor != RuleDefinition.ParameterAccess.IN)
                        outputs[parameters[i].Object.Name] = Runner.ToText(result[i]);
            }

            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", Envelope);
                writer.WriteStartElement("soap", "Body", Envelope);
                writer.WriteStartElement(wrapper.LocalName + "Response", wrapper.NamespaceURI);
                foreach (KeyValuePair<string, string> output in outputs)
                    writer.WriteElementString(char.ToUpperInvariant(output.Key[0]) + output.Key.Substring(1), wrapper.NamespaceURI, output.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return text.ToString();
        }

        public static string Fault(string message)
        {
            return "<soap:Envelope xmlns:soap=\"" + Envelope + "\"><soap:Body><soap:Fault><faultcode>soap:Server</faultcode><faultstring>"
                + System.Security.SecurityElement.Escape(message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
        }
    }

    /// <summary>
    /// Answers a request as the source that WSCreatorManager generates for GXUnit2WebService says:
    /// the procedure named in the request, if the source has a branch for it, gets the request's
    /// variables in signature order (dates as ddmmyyyy) and runs; then each requested UPT that the
    /// branch knows runs with the procedure's non-output arguments and gives a boolean result. The
    /// response holds every non-input parameter and each UPT's result.
    /// </summary>
    public static class GeneratedService
    {
        public static string Execute(KBModel model, string source, string requestText)
        {
            XmlDocument request = new XmlDocument();
            request.LoadXml(requestText);
            string name = request.SelectSingleNode("/request/procedure/@name").Value;
            string marker = "if &procedure = '" + name + "' ";
            int start = source.IndexOf(marker, StringComparison.Ordinal);
            if (start < 0)
                return "";
            int end = source.IndexOf("if &procedure = '", start + marker.Length, StringComparison.Ordinal);
            string branch = source.Substring(start, (end < 0 ? source.Length : end) - start);
            List<string> upts = Regex.Matches(branch, @"if '(\w+)' = &readXML\.GetAttributeByName\('name'\) \1\.Call").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

            Procedure proc = Procedure.Get(model, name);
            List<Parameter> parameters = proc.GetSignatures().SelectMany(s => s.Parameters).ToList();
            // The procedure runs only when the request has variables; else only the UPTs do.
            List<string> values = request.SelectNodes("/request/variables/variable").Cast<XmlElement>().Select(v => v.InnerText).ToList();
            object[] args = parameters.Select((p, i) => Runner.FromString(i < values.Count ? values[i] : "", p.Object)).ToArray();
            bool called = parameters.Count > 0 && values.Count > 0;
            if (called)
                args = Runner.Call(proc, args);

            StringBuilder response = new StringBuilder("<response>\n");
            for (int i = 0; i < parameters.Count; i++)
                if (called && parameters[i].Accessor != RuleDefinition.ParameterAccess.IN)
                    response.Append("  <variable name=\"" + Escape(parameters[i].Object.Name) + "\" type=\"" + parameters[i].Object.Type + "\">\n")
                        .Append("    <![CDATA[" + Runner.ToText(args[i]) + "]]>\n")
                        .Append("  </variable>\n");

            bool execute;
            XmlAttribute executeText = (XmlAttribute)request.SelectSingleNode("/request/UPTs/@execute");
            if (executeText != null && bool.TryParse(executeText.Value, out execute) && execute)
                foreach (XmlElement upt in request.SelectNodes("/request/UPTs/UPT"))
                {
                    string uptName = upt.GetAttribute("name");
                    if (!upts.Contains(uptName))
                        continue;
                    List<object> uptArgs = parameters.Select((p, i) => new { p, i }).Where(x => x.p.Accessor != RuleDefinition.ParameterAccess.OUT).Select(x => args[x.i]).ToList();
                    uptArgs.Add(false);
                    object[] uptResult = Runner.Call(Procedure.Get(model, uptName), uptArgs.ToArray());
                    response.Append("  <UPT name=\"" + Escape(uptName) + "\" result=\"" + Runner.ToText(uptResult[uptResult.Length - 1] is bool && (bool)uptResult[uptResult.Length - 1]) + "\">\n")
                        .Append("  </UPT>\n");
                }
            return response.Append("</response>").ToString();
        }

        private static string Escape(string text) { return System.Security.SecurityElement.Escape(text); }
    }

    /// <summary>Runs procedures by their source.</summary>
    public static class Runner
    {
        /// <summary>Runs the procedure with its parameters' values in signature order; gives them back after the run.</summary>
        public static object[] Call(Procedure proc, object[] args)
        {
            List<Parameter> parameters = proc.GetSignatures().SelectMany(s => s.Parameters).ToList();
            Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (Variable v in proc.Variables)
                vars[v.Name] = Default(v);
            for (int i = 0; i < parameters.Count && i < args.Length; i++)
                vars[parameters[i].Object.Name] = args[i];
            // Unlike the procedure language, which has commands such as For each, If and Do while,
            // this stub runs only two kinds of line, "Proc.Call(&A, &B)" and "&Var = expression".
            // Any other non-blank line makes Run throw GxException.
            foreach (string line in (proc.ProcedurePart.Source ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0))
                Run(proc, line, vars);
            return parameters.Select(p => vars.ContainsKey(p.Object.Name) ? vars[p.Object.Name] : null).ToArray();
        }

        private static void Run(Procedure proc, string line, Dictionary<string, object> vars)
        {
            Match call = Regex.Match(line, @"^(\w+)\.Call\((.*)\)$");
            if (call.Success)
            {
                Procedure callee = Procedure.Get(proc.Model, call.Groups[1].Value);
                if (callee == null)
                    throw new Artech.Common.Exceptions.GxException(proc.Name + " calls " + call.Groups[1].Value + ", which is not in the KB");
                string[] names = call.Groups[2].Value.Split(',').Select(a => a.Trim().TrimStart('&')).Where(a => a.Length > 0).ToArray();
                object[] result = Call(callee, names.Select(n => vars.ContainsKey(n) ? vars[n] : null).ToArray());
                for (int i = 0; i < names.Length && i < result.Length; i++)
                    vars[names[i]] = result[i];
                return;
            }
            Match assign = Regex.Match(line, @"^&?(\w+)\s*=\s*(.+)$");
            if (!assign.Success)
                throw new Artech.Common.Exceptions.GxException(proc.Name + " cannot run: " + line);
            string expression = Regex.Replace(assign.Groups[2].Value, @"&(\w+)", m => Literal(vars.ContainsKey(m.Groups[1].Value) ? vars[m.Groups[1].Value] : null));
            // The expression is evaluated by DataTable.Compute after each &Var has been replaced
            // by a literal. Only DataColumn expression syntax works, such as "3 + 4" or "'a' +
            // 'b'", and the procedure language's own functions do not.
            object value = new DataTable().Compute(expression, "");
            Variable target = proc.Variables.GetVariable(assign.Groups[1].Value);
            vars[assign.Groups[1].Value] = target == null ? value : Convert(value, target);
        }

        private static string Literal(object value)
        {
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is DateTime)
                return "#" + ((DateTime)value).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";
            return value == null ? "''" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object Default(Variable v)
        {
            switch (v.Type)
            {
                case eDBType.NUMERIC: case eDBType.DECIMAL: return 0m;
                case eDBType.BOOLEAN: return false;
                case eDBType.DATE: case eDBType.DATETIME: return DateTime.MinValue;
                default: return "";
            }
        }

        private static object Convert(object value, Variable v)
        {
            switch (v.Type)
            {
                case eDBType.NUMERIC: case eDBType.DECIMAL: return Math.Round(System.Convert.ToDecimal(value, CultureInfo.InvariantCulture), v.Decimals);
                case eDBType.BOOLEAN: return System.Convert.ToBoolean(value);
                case eDBType.DATE: case eDBType.DATETIME: return System.Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                default: return System.Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>A parameter's value from its text; dates come as ddmmyyyy.</summary>
        public static object FromString(string text, Variable v)
        {
            text = (text ?? "").Trim();
            switch (v.Type)
            {
                case eDBType.NUMERIC: case eDBType.DECIMAL:
                    return text == "" ? 0m : decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case eDBType.BOOLEAN:
                    return text.Equals("true", StringComparison.OrdinalIgnoreCase);
                case eDBType.DATE: case eDBType.DATETIME:
                    return text == "" ? DateTime.MinValue : DateTime.ParseExact(text, "ddMMyyyy", CultureInfo.InvariantCulture);
                case eDBType.ATTRIBUTE:
                    return text;
                default:
                    return text;
            }
        }

        /// <summary>A value as the generated source writes it: trimmed text, dates as ddmmyyyy.</summary>
        public static string ToText(object value)
        {
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is DateTime)
                return ((DateTime)value).ToString("ddMMyyyy", CultureInfo.InvariantCulture);
            return System.Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }
    }
}
