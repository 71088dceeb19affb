/*
 * Creates a base directory and then runs each registered generator in the order it was added,
 * first creating that generator's subdirectory under the base if it is missing. Every generator
 * gets the same base path and the same logger. The batch stops at the first directory that can't
 * be made, or as soon as the logger reports an error.
 */
using System.IO;
using System.Collections.Generic;

namespace ZendeNo.ExtoolsD.Generator{
	public class MakeprojectBatch{
		List<IProjectGenerator> mGenerators;
		string mBasePath;
		
		public MakeprojectBatch(string basePath){
			this.mBasePath = basePath;
			this.mGenerators = new List<IProjectGenerator>();
		}
		
		public void AddGenerator(IProjectGenerator generator){
			mGenerators.Add(generator);
		}
		
		public string GetDirectory(){
			return mBasePath;
		}

		public void Generate(Logger logger){
			if(!MakeDir(GetDirectory())){
				logger.AddError("Couldn't make directory:" + GetDirectory());
				return;
			}

			logger.AddReport("Create directory:"+GetDirectory());
			
			string nextDir;
			foreach(IProjectGenerator gen in mGenerators){
				nextDir = GetDirectory() + "/" + gen.GetDirectory();
				if(!Directory.Exists(nextDir)){
					if(!MakeDir(nextDir)){
						logger.AddError("Couldn't make directory:" + nextDir);
						return;
					}
					logger.AddReport("Create directory:"+gen.GetDirectory());
				}
				
				// Each generator gets mBasePath, not nextDir. IsError is checked after every call,
				// so an error already in the logger before Generate still lets the first generator
				// run before the batch stops.
				gen.Generate(mBasePath, logger);
				if(logger.IsError){
					return;
				}

			}
			logger.AddReport("Generating has been completed successfully.");
		}
		
		
		
		private bool MakeDir(string dir){
			try{
				Directory.CreateDirectory(dir);
			}catch{
				return false;
			}
			return true;
		}
	}
}
