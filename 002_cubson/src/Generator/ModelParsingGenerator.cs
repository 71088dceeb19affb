/*
 * Abstract base for project generators that work from a DatabaseDataModel: the constructor stores
 * the model and directory name for subclasses, which supply GetDirectory and Generate.
 */
using ZendeNo.ExtoolsD.Generator;
using ZendeNo.ExtoolsD;
using ZendeNo.ExtoolsD.Object;

namespace cubson.Generator
{
    public abstract class ModelParsingGenerator :IProjectGenerator
    {
        protected string mDirname;
        protected DatabaseDataModel mModel;

        public ModelParsingGenerator(DatabaseDataModel model,
                                     string dirname)
            : base()
        {
            mModel = model;
            mDirname = dirname;
        }


        /// <summary>
        /// Thin wrapper so subclasses can call the Ucfirst string extension as an ordinary method.
        /// </summary>
        protected string ucfirst(string name)
        {
            return name.Ucfirst();
        }



        public abstract string GetDirectory();
        public abstract void Generate(string basePath, Logger logger);
    }
}
