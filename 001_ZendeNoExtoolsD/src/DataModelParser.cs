/*
 * Base parser that owns one DataModel from construction; Parse fills it and returns false by
 * default.
 */
namespace ZendeNo.ExtoolsD
{
	public abstract class DataModelParser
	{

		protected DataModel mDataModel;

		public DataModelParser()
		{
			mDataModel = new DataModel();
		}

		public virtual bool Parse()
		{
			return false;
		}

		public DataModel getDataModel()
		{
			return mDataModel;
		}
	}
}
