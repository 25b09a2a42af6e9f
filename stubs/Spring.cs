// Stand-in for Spring.NET (Spring.Core): its objects are the id/type pairs of the "spring" settings.
using System;
using System.Collections;
using System.Configuration;

namespace Spring.Context
{
    public interface IApplicationContext
    {
        object GetObject(string sId);
        object GetObject(string sId, object[] args);
    }
}

namespace Spring.Context.Support
{
    public class ContextRegistry : IApplicationContext
    {
        static ContextRegistry s_Context = new ContextRegistry();
        IDictionary m_Types = (IDictionary)ConfigurationManager.GetSection("spring");
        Hashtable m_Objects = new Hashtable();

        public static IApplicationContext GetContext() => s_Context;

        public object GetObject(string sId)
        {
            // Every id is cached, so each acts as a singleton; Spring.NET creates prototype
            // objects anew on each call.
            if (!m_Objects.ContainsKey(sId))
                m_Objects[sId] = GetObject(sId, null);
            return m_Objects[sId];
        }

        public object GetObject(string sId, object[] args)
        {
            return Activator.CreateInstance(Type.GetType((string)m_Types[sId], true), args);
        }
    }
}
