/*
 * Declares the TestSet knowledge-base object type. Its attributes compose it from a TestSetPart
 * and a DocumentationPart, give it a type GUID, and link it to a category GUID and a resource
 * icon.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Descriptors;

using Fenvirix.Packages.GXUnit2.GXComponent;

using Artech.Architecture.Common.Services;
using Artech.Architecture.UI.Framework.Services;
using Artech.Elderen.Common.Parts;


namespace Fenvirix.Packages.GXUnit2.TestSetComponent
{
    [KBObjectComposition(true, typeof(TestSetPart), typeof(DocumentationPart))]
    [Guid("f03b22ce-0a36-4046-b83c-4718c926c46c")]
    [KBObjectDescriptor("b699f0e2-cc4f-4a49-a6fa-9957776479a5", "TestSet", "TestSet", "Fenvirix.Packages.GXUnit2.Resources, logo")]
    internal class TestSet : KBObject
    {
        /// <summary>
        /// Passes its own class GUID, so the base receives the same id that the Guid attribute
        /// declares.
        /// </summary>
        public TestSet(KBModel model) : base(model, typeof(TestSet).GUID) { }
    }

}
