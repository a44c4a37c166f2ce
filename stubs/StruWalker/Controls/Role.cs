// Replacement for the viewer library's document model (stand-in): the Role type, which the callers name
// only as the target of a using alias.
namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A user role of the viewer. The callers only name the type (in a using alias); it has no members.
    /// </summary>
    public class Role
    {
    }
}
