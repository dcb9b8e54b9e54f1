/*
 * Compiles the method text of EvaluatorItems into one class in memory and calls a method by its
 * item name. The methods see the PELTENEX.Mds types, so a validation rule can take an Assessment.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace PELTENEX.Mds
{
    class Evaluator
    {
        private object compiled;

        public Evaluator(EvaluatorItem[] items)
        {
            StringBuilder code = new StringBuilder();
            code.Append("using System; using PELTENEX.Mds; namespace PELTENEX.Mds.Evaluation { public class _Evaluator { ");
            foreach (EvaluatorItem item in items)
                code.Append(item.Expression).Append(' ');
            code.Append("} }");

            CompilerParameters parameters = new CompilerParameters();
            parameters.GenerateInMemory = true;
            parameters.ReferencedAssemblies.Add("System.dll");
            parameters.ReferencedAssemblies.Add(typeof(Evaluator).Assembly.Location);

            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, code.ToString());
            if (results.Errors.HasErrors)
                throw new Exception("Error compiling expression: " + results.Errors[0].ErrorText);

            compiled = results.CompiledAssembly.CreateInstance("PELTENEX.Mds.Evaluation._Evaluator");
        }

        public object Evaluate(string name, params object[] args)
        {
            MethodInfo method = compiled.GetType().GetMethod(name);
            return method.Invoke(compiled, args);
        }
    }
}
