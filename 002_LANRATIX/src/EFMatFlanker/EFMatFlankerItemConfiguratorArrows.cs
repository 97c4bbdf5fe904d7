/*
 * Arrow variant that keeps all EFMatFlankerItemConfigurator behaviour unchanged.
 */
using UnityEngine;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Scripts;
using RALNOFEN.Utility;

namespace EFMatFlanker
{
	public class EFMatFlankerItemConfiguratorArrows : EFMatFlankerItemConfigurator
	{
	}
}
