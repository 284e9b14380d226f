/*
 * Holds one TokenSet, which is read with Get and replaced with Set.
 */
namespace Nornetix.Core.Http
{
	public interface ITokensStorage
	{
		TokenSet Get();
		void Set(TokenSet tokens);
	}
}
