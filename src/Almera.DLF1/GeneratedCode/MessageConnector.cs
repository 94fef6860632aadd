namespace Almera.DLF1
{
	using System;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;

	#region MessageConnector

	/// <summary>
	/// Connector that shows a GroupReferencesmessages link between a GroupShape and a MessageShape.
	/// </summary>
	[DisplayNameResource("Almera.DLF1.MessageConnector.DisplayName", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[DescriptionResource("Almera.DLF1.MessageConnector.Description", typeof(global::Almera.DLF1.DLF1DomainModel), "Almera.DLF1.GeneratedCode.DomainModelResx")]
	[DomainObjectId("3f6d2b7e-8c41-4a5e-b0d9-6e1f2a7c9d35")]
	[CLSCompliant(true)]
	public class MessageConnector : BinaryLinkShape
	{
		#region Constructor, domain class Id

		/// <summary>
		/// MessageConnector domain class Id.
		/// </summary>
		public static readonly new Guid DomainClassId = new Guid("3f6d2b7e-8c41-4a5e-b0d9-6e1f2a7c9d35");

		/// <summary>
		/// Initializes a new instance of <see cref="MessageConnector"/>.
		/// </summary>
		public MessageConnector(global::Microsoft.VisualStudio.Modeling.Store store, params global::Microsoft.VisualStudio.Modeling.PropertyAssignment[] propertyAssignments)
			: this((store != null ? store.DefaultPartition : null), propertyAssignments)
		{
		}

		/// <summary>
		/// Initializes a new instance of <see cref="MessageConnector"/>.
		/// </summary>
		public MessageConnector(Partition partition, params PropertyAssignment[] propertyAssignments)
			: base(partition, propertyAssignments)
		{
		}

		#endregion
	}
	#endregion // MessageConnector
}
