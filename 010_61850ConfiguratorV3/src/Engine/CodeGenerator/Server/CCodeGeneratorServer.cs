using System;
using System.IO;

namespace _61850ConfiguratorV3.Engine.CodeGenerator.Server
{
    /// <summary>
    /// Server part of the PLC export file. SKELETON ONLY (issue 8 writes the real code):
    /// the members CCodeGenerator calls, so that 010 builds.
    /// </summary>
    class CCodeGeneratorServer
    {
        public void Generate_ServerCode(StreamWriter swCodeWriter) { throw new NotImplementedException("issue 8"); }
        public void Generate_Task(StreamWriter swCodeWriter) { throw new NotImplementedException("issue 8"); }
        public void Generate_Libraries(StreamWriter swCodeWriter) { throw new NotImplementedException("issue 8"); }
        public void Generate_GVL_Constants(StreamWriter swCodeWriter) { throw new NotImplementedException("issue 8"); }
        public void Generate_GVL_Vars(StreamWriter swCodeWriter) { throw new NotImplementedException("issue 8"); }
    }
}
