/*
 * Enumerates two loop outcomes: Nop to carry on and Break to stop.
 */
namespace Nornetix.CrossCutting.Data.GenericTreeModels
{
    public enum LoopAction { Nop, Break}
}
