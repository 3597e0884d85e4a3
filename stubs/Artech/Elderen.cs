// Stand-in for the IDE's procedure model (Artech.Elderen.Common.*): procedures with their rules,
// source and variables, signatures read from the Parm(...) rule, data types, and the build service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Artech.Architecture.Common.Objects;
using Artech.Elderen.Common.CustomTypes;
using Artech.Elderen.Common.Objects;
using Artech.Elderen.Common.Parts;
using Artech.Udm.Framework;

namespace Artech.Elderen.Common
{
    public enum eDBType
    {
        NUMERIC, CHARACTER, DATE, DATETIME, LONGVARCHAR, VARCHAR, BITMAP, BLOB, BOOLEAN, DECIMAL,
        LONGVARBINARY, SDT, ATTRIBUTE, ARRAY, COLLECTION, STRCOLLECTION
    }

    /// <summary>The model seen as a procedures model, with its environment's properties.</summary>
    public class GxModel
    {
        private readonly KBModel model;
        public GxModel(KBModel model) { this.model = model; }
        public object Environment { get { return model.KB.Environment; } }
    }
}

namespace Artech.Elderen.Common.CustomTypes
{
    public class RuleDefinition
    {
        public enum ParameterAccess { IN, OUT, INOUT, PARM_IN = IN, PARM_OUT = OUT }
    }
}

namespace Artech.Elderen.Common.Objects
{
    /// <summary>A variable of a procedure; an attribute named in a rule is one of type ATTRIBUTE.</summary>
    public class Variable
    {
        public Variable(string name, VariablesPart part) { Name = name; }
        public string Name { get; private set; }
        public eDBType Type { get; set; }
        public int Length { get; set; }
        public int Decimals { get; set; }
        public bool Signed { get; set; }
        public bool IsCollection { get; set; }
    }

    public class Parameter
    {
        public Parameter(Variable obj, RuleDefinition.ParameterAccess accessor) { Object = obj; Accessor = accessor; }
        public Variable Object { get; private set; }
        public RuleDefinition.ParameterAccess Accessor { get; private set; }
    }

    public class Signature
    {
        public Signature(List<Parameter> parameters) { Parameters = parameters; }
        public List<Parameter> Parameters { get; private set; }
    }

    public class Procedure : KBObject
    {
        public static readonly Guid ProcedureType = new Guid("84a12160-f59b-4ad7-a683-ea4481ac23e9");

        public Procedure(KBModel model) : base(model, ProcedureType)
        {
            Rules = new RulesPart(this);
            ProcedurePart = new ProcedurePart(this);
            Variables = new VariablesPart(this);
            Parts.Add(Rules);
            Parts.Add(ProcedurePart);
            Parts.Add(Variables);
        }

        public RulesPart Rules { get; private set; }
        public ProcedurePart ProcedurePart { get; private set; }
        public VariablesPart Variables { get; private set; }

        public static Procedure Create(KBModel model) { return new Procedure(model); }

        public static IEnumerable<Procedure> GetAll(KBModel model) { return model.Objects.GetAll().OfType<Procedure>(); }

        public static Procedure Get(KBModel model, int id) { return GetAll(model).FirstOrDefault(p => p.Id == id); }

        public static Procedure Get(KBModel model, string name)
        {
            return GetAll(model).FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// One signature per Parm(...) rule: each parameter with its accessor (in:, out:, inout:,
        /// none meaning inout), a variable when written with &amp; (null when undefined), else an
        /// attribute.
        /// </summary>
        public IEnumerable<Signature> GetSignatures()
        {
            foreach (Match parm in Regex.Matches(Rules.Source ?? "", @"\bparm\s*\(([^)]*)\)", RegexOptions.IgnoreCase))
            {
                List<Parameter> parameters = new List<Parameter>();
                foreach (string item in parm.Groups[1].Value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    Match m = Regex.Match(item, @"^(?:(inout|in|out)\s*:)?\s*(&?)(\w+)$", RegexOptions.IgnoreCase);
                    RuleDefinition.ParameterAccess access = RuleDefinition.ParameterAccess.INOUT;
                    if (m.Groups[1].Success)
                        access = (RuleDefinition.ParameterAccess)Enum.Parse(typeof(RuleDefinition.ParameterAccess), m.Groups[1].Value, true);
                    Variable obj = m.Groups[2].Value == "&" ? Variables.GetVariable(m.Groups[3].Value)
                        : new Variable(m.Groups[3].Value, null) { Type = eDBType.ATTRIBUTE };
                    parameters.Add(new Parameter(obj, access));
                }
                yield return new Signature(parameters);
            }
        }

        /// <summary>A CALL reference to each procedure that the source calls.</summary>
        protected override IEnumerable<Artech.Udm.Framework.References.EntityReference> ContentReferences()
        {
            foreach (Match call in Regex.Matches(ProcedurePart.Source ?? "", @"\b(\w+)\.Call\("))
            {
                Procedure callee = Get(Model, call.Groups[1].Value);
                if (callee != null)
                    yield return new Artech.Udm.Framework.References.EntityReference(Model, Key, callee.Key, 1, Artech.Udm.Framework.References.ReferenceType.CALL);
            }
        }

        protected override void ReadContent(XmlElement e)
        {
            Rules.Source = e["Rules"] == null ? "" : e["Rules"].InnerText;
            ProcedurePart.Source = e["Source"] == null ? "" : e["Source"].InnerText;
            if (e["Variables"] != null)
                foreach (XmlElement v in e["Variables"].ChildNodes.OfType<XmlElement>())
                {
                    Variable var = new Variable(v.GetAttribute("name"), Variables);
                    var.Type = (eDBType)Enum.Parse(typeof(eDBType), v.GetAttribute("type"));
                    var.Length = Attr(v, "length");
                    var.Decimals = Attr(v, "decimals");
                    var.Signed = v.GetAttribute("signed") == "true";
                    var.IsCollection = v.GetAttribute("collection") == "true";
                    Variables.Add(var);
                }
        }

        private static int Attr(XmlElement e, string name) { return e.HasAttribute(name) ? int.Parse(e.GetAttribute(name)) : 0; }

        protected override void WriteContent(XmlWriter writer)
        {
            writer.WriteElementString("Rules", Rules.Source ?? "");
            writer.WriteElementString("Source", ProcedurePart.Source ?? "");
            writer.WriteStartElement("Variables");
            foreach (Variable v in Variables)
            {
                writer.WriteStartElement("Variable");
                writer.WriteAttributeString("name", v.Name);
                writer.WriteAttributeString("type", v.Type.ToString());
                writer.WriteAttributeString("length", v.Length.ToString());
                writer.WriteAttributeString("decimals", v.Decimals.ToString());
                writer.WriteAttributeString("signed", v.Signed ? "true" : "false");
                writer.WriteAttributeString("collection", v.IsCollection ? "true" : "false");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}

namespace Artech.Elderen.Common.Parts
{
    public class RulesPart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("9b0a32a3-de6d-4be1-a4dd-1b85d3741534");
        public RulesPart(KBObject owner) : base(PartType, owner) { Source = ""; }
        public string Source { get; set; }
        public List<Signature> Signatures { get { return ((Procedure)KBObject).GetSignatures().ToList(); } }
    }

    public class ProcedurePart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("528d1c06-a9c2-420d-bd35-21dca83f12ff");
        public ProcedurePart(KBObject owner) : base(PartType, owner) { Source = ""; }
        public string Source { get; set; }
    }

    public class VariablesPart : KBObjectPart, IEnumerable<Variable>
    {
        public static readonly Guid PartType = new Guid("e4c4ade7-53f0-4a56-bdfd-843735b66f47");
        private readonly List<Variable> variables = new List<Variable>();
        public VariablesPart(KBObject owner) : base(PartType, owner) { }
        public Variable GetVariable(string name) { return variables.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase)); }
        public void Clear() { variables.Clear(); }
        public void Add(Variable variable) { variables.Add(variable); }
        public IEnumerator<Variable> GetEnumerator() { return variables.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>The documentation of an object, kept as text.</summary>
    public class DocumentationPart : KBObjectPart
    {
        public static readonly Guid PartType = new Guid("babf62c5-0111-49e9-a1c3-cc004d90900a");
        public DocumentationPart(KBObject owner) : base(PartType, owner) { }
    }
}

namespace Artech.Elderen.Common.Types
{
    public static class DataType
    {
        /// <summary>Sets a variable's type from a text such as "Numeric(4.0)" or "Character(20)".</summary>
        public static bool ParseInto(KBModel model, string typeText, Variable variable)
        {
            Match m = Regex.Match(typeText, @"^(\w+)(?:\((\d+)(?:\.(\d+))?\))?$");
            if (!m.Success)
                return false;
            eDBType type;
            string name = m.Groups[1].Value.ToUpperInvariant();
            if (name == "XMLREADER")
                type = (eDBType)0xFB;
            else if (name == "XMLWRITER")
                type = (eDBType)0xFC;
            else if (!Enum.TryParse(name, out type))
                return false;
            variable.Type = type;
            variable.Length = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
            variable.Decimals = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
            return true;
        }
    }
}
