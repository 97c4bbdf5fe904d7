/*
 * Mixed-stimulus configurator that inherits all behaviour from the base configurator unchanged.
 */
using RALNOFEN.DataStructures.Generic;

namespace EFMatCancellation
{
	public class EFMatCancellationItemConfiguratorDogsAndCats : EFMatCancellationItemConfigurator
	{
		
	}
}
