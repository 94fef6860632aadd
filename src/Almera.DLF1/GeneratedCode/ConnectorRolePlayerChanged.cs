namespace Almera.DLF1
{
	#pragma warning disable 105
	using System;
	using System.Collections.ObjectModel;
	using Microsoft.VisualStudio.Modeling;
	using Microsoft.VisualStudio.Modeling.Design;
	using Microsoft.VisualStudio.Modeling.Diagrams;
	using Microsoft.VisualStudio.Modeling.Shell;

	#region ConnectorRolePlayerChanged class
    
	/// <summary>
	/// Reconnects or removes connectors when a role player of their relationship changes.
	/// </summary>
	[RuleOn(typeof(GroupReferencesmessages), FireTime=TimeToFire.TopLevelCommit, Priority=300100, InitiallyDisabled=true)]
	internal sealed class ConnectorRolePlayerChanged : RolePlayerChangeRule
	{
		#region RolePlayerChangeRule Members
		/// <summary>
		/// Called when all the roles in a relationship have been set.
		/// </summary>
		public override void RolePlayerChanged(RolePlayerChangedEventArgs e)
		{
			if (e == null) throw new ArgumentNullException("e");
			
			// A link with no presentation gives an empty collection, and the loop does nothing.
			ReadOnlyCollection<PresentationViewsSubject> linkPresentation = PresentationViewsSubject.GetLinksToPresentation(e.ElementLink);

			foreach (PresentationViewsSubject linkInfo in linkPresentation)
			{
					// Determine link's new start and end point from its underlying domain role players.
					// Check to see that the Link has an attachment to begin with.
				BinaryLinkShape link = linkInfo.Presentation as BinaryLinkShape;

				// Presentations that are not binary link shapes are ignored. So are connectors on
				// diagrams that are not a DLF1Diagram.
				if (link != null)
				{
					// Fix up the view and notify any other fixup rules that may be
					// interested in repairing this relationship connection.
					DLF1Diagram currentDiagram = link.Diagram as DLF1Diagram;
					
					if (currentDiagram != null)
					{
						// With no new role player there is nothing to connect, so the connector is
						// deleted.
						if(e.NewRolePlayer != null)
						{
							NodeShape source;
							NodeShape target;

							currentDiagram.GetSourceAndTargetForConnector(link, out source, out target);

							// If either end has no shape on this diagram, the connector cannot be
							// drawn and is deleted instead.
							if(source != null && target != null)
							{
								// Each end is reassigned only when it differs, so an end that has
								// not changed is left untouched.
								if (!object.Equals(source, link.FromShape))
								{
									link.FromShape = source;
								}

								if (!object.Equals(link.ToShape, target))
								{
									link.ToShape = target;
								}
							}
							else
							{
								link.Delete();
							}
						}
						else
						{
							link.Delete();
						}
					}
				}

			}
		}
		#endregion
	}
	
	#endregion // ConnectorRolePlayerChanged class
}
namespace Almera.DLF1
{
	#pragma warning restore 105
}
