/*
 * Contract for getting Definition lists, asynchronously or directly, and finding one Definition by
 * alexVersion.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Garsania.Analysis.Definitions
{
	public interface IDefinitionsProvider
	{
		Task<IList<Definition>> LoadDefinitions();

		IList<Definition> LoadEmbeddedDefinitions();

		Task<Definition> FindDefinition(string alexVersion);
	}
}
