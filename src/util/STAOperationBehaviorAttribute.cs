/*
 * Applied to a service operation, the attribute puts itself in place of the dispatcher's invoker
 * and forwards each call to the replaced one, so every invocation passes through the thread switch
 * below; only the synchronous path is supported.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Threading.Tasks;

namespace vs.com.galretro.dds.util.wcf.util
{
    // Runs the operation on a new STA thread, for the file dialog, and waits for it.
    public class STAOperationBehaviorAttribute : Attribute, IOperationBehavior, IOperationInvoker
    {
        IOperationInvoker m_Invoker;

        public void AddBindingParameters(OperationDescription od, BindingParameterCollection bpc) { }

        public void ApplyClientBehavior(OperationDescription od, ClientOperation co) { }

        public void ApplyDispatchBehavior(OperationDescription od, DispatchOperation dop)
        {
            // The original invoker is saved before the swap, since Invoke and AllocateInputs
            // forward to it.
            m_Invoker = dop.Invoker;
            dop.Invoker = this;
        }

        public void Validate(OperationDescription od) { }

        public bool IsSynchronous => true;

        public object[] AllocateInputs() => m_Invoker.AllocateInputs();

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            object[] oOutputs = null;
            // An exception from the invoker stays inside the task instead of escaping the worker
            // thread.
            Task<object> task = new Task<object>(() => m_Invoker.Invoke(instance, inputs, out oOutputs));
            Thread thread = new Thread(() => task.RunSynchronously());
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            outputs = oOutputs;
            // After Join the task has finished, so GetResult either returns the operation's result
            // or rethrows its stored exception on the calling thread.
            return task.GetAwaiter().GetResult();
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state) => throw new NotSupportedException();

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) => throw new NotSupportedException();
    }
}
