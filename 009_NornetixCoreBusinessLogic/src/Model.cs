/*
 * Declares Model, an empty class marked Obsolete so that any use draws a compiler warning.
 */
namespace Nornetix.Core.BusinessLogic;

[Obsolete]
public class Model
{
}
