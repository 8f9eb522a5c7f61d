using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Mono's formatter leaves out an operation's ServiceKnownType types when the operation is
    /// synchronous, so an object[] in an object parameter or result would not serialize; this hands
    /// them on to the serializer. On .NET Framework every operation already holds the standard
    /// behavior and is left as it is.
    /// </summary>
    public class KnownTypesBehavior : DataContractSerializerOperationBehavior
    {
        private readonly OperationDescription operation;

        public KnownTypesBehavior(OperationDescription operation) : base(operation)
        {
            this.operation = operation;
        }

        public static void AddTo(ContractDescription contract)
        {
            foreach (OperationDescription operation in contract.Operations)
            {
                if (operation.Behaviors.Find<DataContractSerializerOperationBehavior>() == null)
                {
                    operation.Behaviors.Add(new KnownTypesBehavior(operation));
                }
            }
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, operation.KnownTypes);
        }
    }
}
