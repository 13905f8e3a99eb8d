/*
 * Defines handler delegates for schema element and attribute events, and an interface for hosts
 * exposing a find dialog.
 */
namespace IBM.Data.Tools.GUI.Designers.AnnotatedXMLSchema
{
    public delegate void SchemaElementEventHandler(object sender, SchemaElement element);

    public delegate void SchemaAttributeEventHandler(object sender, SchemaAttribute attribute);

    public interface IFindDialogHost
    {
        FindDialogBox FindDialog { get; }
    }
}
