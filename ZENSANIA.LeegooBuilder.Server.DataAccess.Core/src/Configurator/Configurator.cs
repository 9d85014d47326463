/*
 * A typed container of ConfiguratorItem records built on LeegooBuilderContainer; each constructor
 * with an argument forwards its list or sequence to the matching base constructor.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// Класс конфигуратора
	/// </summary>
	public class Configurator: LeegooBuilderContainer<ConfiguratorItem>
	{
		public Configurator()
		{ 
		}
		
		public Configurator(List<ConfiguratorItem> list) : base(list)
		{ 
		}

		public Configurator(IEnumerable<ConfiguratorItem> collection) : base(collection)
		{ 
		}
	}
}
