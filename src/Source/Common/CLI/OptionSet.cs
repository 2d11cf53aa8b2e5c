/*
 * Gives the CLI code its own name for Mono.Options' OptionSet, adding nothing.
 */
namespace Telrivio.Common.CLI
{
    public class OptionSet : Mono.Options.OptionSet
    {
    }
}
