/*
 * Contract for parsing a resource into a DatabaseDataModel, reporting through a Logger.
 */
using System;

namespace ZendeNo.ExtoolsD.Object
{
	public interface IDatabaseParser
	{
		/**
		 * リソースのパースをしてDatabaseDataModelを返す
		 */
		DatabaseDataModel Parse(Logger logger);
	};
}
