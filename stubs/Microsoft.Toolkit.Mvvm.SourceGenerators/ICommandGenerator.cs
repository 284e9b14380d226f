// Stand-in of Microsoft.Toolkit.Mvvm's source generator for this project, written from its callers:
// for each method marked [ICommand] it writes, in the method's partial type, a public property
// <Name>Command, made on first read: an IAsyncRelayCommand over AsyncRelayCommand for a method
// returning Task, an IRelayCommand over RelayCommand for a void one (both without parameters).
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Microsoft.Toolkit.Mvvm.SourceGenerators;

[Generator(LanguageNames.CSharp)]
public sealed class ICommandGenerator : IIncrementalGenerator
{
    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        var commands = context.SyntaxProvider.ForAttributeWithMetadataName(
            "Microsoft.Toolkit.Mvvm.Input.ICommandAttribute",
            static (node, _) => node is MethodDeclarationSyntax,
            static (attributed, _) => Source((IMethodSymbol)attributed.TargetSymbol));

        context.RegisterSourceOutput(commands, static (output, command) =>
            output.AddSource(command.HintName, command.Text));
    }

    private static (string HintName, string Text) Source(IMethodSymbol method)
    {
        var name = method.Name + "Command";
        var field = char.ToLowerInvariant(name[0]) + name.Substring(1);
        var async = !method.ReturnsVoid;
        var type = async ? "AsyncRelayCommand" : "RelayCommand";
        var handler = async ? "global::System.Func<global::System.Threading.Tasks.Task>" : "global::System.Action";

        var body =
            $"private global::Microsoft.Toolkit.Mvvm.Input.{type} {field};\n" +
            "\n" +
            $"public global::Microsoft.Toolkit.Mvvm.Input.I{type} {name} => " +
            $"this.{field} ??= new global::Microsoft.Toolkit.Mvvm.Input.{type}(new {handler}({method.Name}));\n";

        return ObservablePropertyGenerator.InContainingType(method, body);
    }
}
