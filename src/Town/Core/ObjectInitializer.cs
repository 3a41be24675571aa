/*
 * Initializes a hierarchy: each ObjectInitializer first initializes its listed components in list
 * order, then calls Initialize on each listed child initializer, which repeats the same steps. The
 * tree is therefore walked depth-first, with a node's components always handled before its
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ObjectInitializer : MonoBehaviour, IInitializeable
	{
		[EasyEditor.Inspector(group = "Hierarchy"), EasyEditor.Message(text = "Initializeable components on this gameobject.")]
		[SerializeField]
		protected List<Component> initializeableComponents;

		[EasyEditor.Message(text = "Initializeable direct children.")]
		[SerializeField]
		protected List<ObjectInitializer> childInitializers;

		public virtual void Initialize()
		{
			InitializeComponents();
			InitializeChildObjects();
		}

		private void InitializeComponents()
		{
			for (int i = 0; i < initializeableComponents.Count; i++)
			{
				// A missing reference is logged as an error and a component without
				// IInitializeable is logged and skipped; neither stops the loop.
				if (initializeableComponents[i] != null)
				{
					IInitializeable component = initializeableComponents[i] as IInitializeable;
					if (component != null) 
					{
						component.Initialize();
					}
					else Debug.Log("SaveableObject : GameObject " + name + "referenced component " + initializeableComponents[i].GetType().ToString() + " which is not initializeable.");
				}
				else Debug.LogError("ObjectInitializer: some objects in initializeableComponents of " + gameObject.name + " are missing reference!");
			}
		}

		private void InitializeChildObjects()
		{
			foreach (ObjectInitializer childInitializer in childInitializers)
			{
				childInitializer.Initialize();
			}
		}
	}
}
