namespace Almera.DLF1
{
	using System;
	using System.Diagnostics;
	using Microsoft.VisualStudio.Modeling;
    
    /// <summary>
    /// Checks and creates GroupReferencesmessages links from a Group source to a Message target.
    /// </summary>
    public static class GroupReferencesmessagesBuilder
    {
		/// <summary>
        /// Verify that candidate Group is a valid source for GroupReferencesmessages
        /// </summary>
        /// <param name="candidate">Candidate source</param>
        /// <returns>true if valid</returns>
        public static bool CanAcceptSource(ModelElement candidate)
		{
			if ((candidate == null))
			{
				return false;
			}
			if ((candidate is global::Almera.DLF1.Group))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
        /// Verify that candidate Message is a valid target for GroupReferencesmessages
        /// </summary>
        /// <param name="candidate">Ansestor of target</param>
        /// <returns>true if target is valid. false if there is a perminent reason why target cannot be attached to this link.</returns>
		public static bool CanAcceptTarget(ModelElement candidate)
		{
			if ((candidate == null))
			{
				return false;
			}
			if ((candidate is global::Almera.DLF1.Message))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Verifies that candidate source and target are valid identities within this link.
		/// </summary>
		/// <param name="candidateSource">Candidate ISource</param>
		/// <param name="candidateTarget">Candidate ITarget</param>
		/// <returns>True if the ambiguity can be potentially be resolved into a single valid link.</returns>
		public static bool CanAcceptSourceAndTarget(ModelElement candidateSource, ModelElement candidateTarget)
		{
			// A null source is only acceptable when the target is also null, which returns false;
			// a null source with a real target throws instead.
			if ((candidateSource == null))
			{
				if ((candidateTarget != null))
				{
					throw new System.ArgumentNullException("candidateSource");
				}
				return false;
			}
			bool validSource = CanAcceptSource(candidateSource);
			// With no target yet, the answer depends on the source alone, so a half-made
			// connection can be checked before a target is chosen.
			if (((validSource == false) 
						|| (candidateTarget == null)))
			{
				return validSource;
			}
			if ((candidateSource is global::Almera.DLF1.Group))
			{
				if ((candidateTarget is global::Almera.DLF1.Message))
				{
					global::Almera.DLF1.Group candidateValidatedConcreteSourceInstance = ((global::Almera.DLF1.Group)(candidateSource));
					global::Almera.DLF1.Message candidateValidatedConcreteTargetInstance = ((global::Almera.DLF1.Message)(candidateTarget));
					// A Message that already has a link to any Group is rejected, so each Message
					// is referenced by at most one Group through this relationship.
					if (((candidateValidatedConcreteTargetInstance != null) 
								&& (global::Almera.DLF1.GroupReferencesmessages.GetLinkToGroup(candidateValidatedConcreteTargetInstance) != null)))
					{
						return false;
					}
					// A second link between the same Group and Message is refused, so duplicates
					// never form.
					if (((candidateValidatedConcreteTargetInstance != null) 
								&& ((candidateValidatedConcreteSourceInstance != null) 
								&& (0 < global::Almera.DLF1.GroupReferencesmessages.GetLinks(candidateValidatedConcreteSourceInstance, candidateValidatedConcreteTargetInstance).Count))))
					{
						return false;
					}
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Attempt to connect a valid concrete source and target instance of this link. CanAcceptSourceAndTarget must return true for the source and target passed into this method.
		/// </summary>
		/// <param name="source">A concrete source that has been approved by CanAcceptSource and CanAcceptSourceAndTarget</param>
		/// <param name="target">A concrete target that has been approved by CanAcceptTarget and CanAcceptSourceAndTarget</param>
		public static ElementLink Connect(ModelElement source, ModelElement target)
		{
			if ((source == null))
			{
				throw new ArgumentNullException("source");
			}
			if ((target == null))
			{
				throw new ArgumentNullException("target");
			}
			// The checks run again here, so a rejected pair reaches the failure path and throws
			// InvalidOperationException rather than returning null.
			if (CanAcceptSourceAndTarget(source, target))
			{
				if ((source is global::Almera.DLF1.Group))
				{
					if ((target is global::Almera.DLF1.Message))
					{
						global::Almera.DLF1.Group typedConcreteSource = ((global::Almera.DLF1.Group)(source));
						global::Almera.DLF1.Message typedConcreteTarget = ((global::Almera.DLF1.Message)(target));
						global::Almera.DLF1.GroupReferencesmessages newLink = new global::Almera.DLF1.GroupReferencesmessages(typedConcreteSource, typedConcreteTarget);
						// A unique name is given only when the link class has a name property.
						if (global::Microsoft.VisualStudio.Modeling.DomainClassInfo.HasNameProperty(newLink))
						{
							global::Microsoft.VisualStudio.Modeling.DomainClassInfo.SetUniqueName(newLink);
						}
						return newLink;
					}
				}
			}
			Debug.Fail("Having agreed that the connection can be accepted we should never fail to make one.");
			throw new System.InvalidOperationException();
		}
    }
}
