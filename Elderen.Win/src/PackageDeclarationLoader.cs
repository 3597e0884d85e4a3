/*
 * Reads a package's declaration into the IDE: it registers the package's menus, commands and
 * groups with the menu builder and creates, titles and docks each tool window it declares. Load
 * hands off to LoadUserInterfaceDefinition, which loads the image and string resources first,
 * because the menu resolver is built from them and is then reused to resolve tool window titles.
 * CreateToolWindow tries three sources in turn: a type named by target in the package assembly, a
 * method on a mapped service, then the package's own factory keyed by Guid. Errors are logged per
 * resource set and per tool window rather than halting the load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;

using Artech.Common.Exceptions;
using Artech.Architecture.Common;
using Artech.Architecture.Common.Services;
using Artech.Architecture.Common.Packages;
using Artech.Architecture.UI.Framework.Packages;
using Artech.Architecture.UI.Framework.Controls;
using Artech.Architecture.UI.Framework.Services;
using Artech.Architecture.UI.Framework.Helper;
using Artech.Packages.Definition;
using Artech.Layers.Framework;

namespace Elderen.Win
{
	internal class PackageDeclarationLoader : Artech.Core.ILayerLoader
	{
		private void AddDeclarationXml(IMenuBuilder builder, IGxPackage package)
		{
			Artech.Core.PackageDeclarationLoader.AddDeclarationXml(builder, package, this);
		}
		private static void LoadUserInterfaceDefinition(IMenuBuilder builder, Guid packageId, IGxPackage package, Package packageDefinition, Assembly packageAssembly, Dictionary<string, IGxService> mapServices)
		{
			GxResourceManager images, strings;
			LoadResources(packageDefinition, packageAssembly, out images, out strings);

			IMenuResolver resolver = new DefaultMenuResolver(packageId, images, strings);
			builder.AddMenues(packageDefinition.Menues, packageDefinition.Commands, packageDefinition.Groups, resolver);

			package.Services = GxServiceManager.Services;
			// The package is cast to IGxPackageUI; if the cast gives null, only the id-based path
			// fails, and that error is logged per window.
			ReadToolWindows(package as IGxPackageUI, packageDefinition, packageAssembly, resolver, mapServices);
		}
		private static void LoadResources(Package packageDefinition, Assembly packageAssembly, out GxResourceManager images, out GxResourceManager strings)
		{
			images = null;
			strings = null;
			try
			{
				if (packageDefinition.Resources == null)
					return;
				// A later entry of one kind replaces an earlier one until both kinds are found.
				// For example, with Images, Images, Strings, the second Images entry wins and the
				// loop then stops.
				foreach (Resource res in packageDefinition.Resources)
				{
					if (res.type == ResourceType.Images)
						images = new GxResourceManager(res.name, packageAssembly);
					if (res.type == ResourceType.Strings)
						strings = new GxResourceManager(res.name, packageAssembly);
					if (images != null && strings != null)
						break;
				}
			}
			catch (Exception e)
			{
				ExceptionManager.LogException(new GxException(Elderen.Win.Resources.Messages.FormatCannotLoadResourceForPackageEx(packageDefinition.name, e)));
			}
		}
		private static void ReadToolWindows(IGxPackageUI package, Package packageDefinition, Assembly packageAssembly, IMenuResolver resolver, Dictionary<string, IGxService> mapServices)
		{
			if (packageDefinition.ToolWindows == null)
				return;
			// Each window has its own try, so one faulty declaration is logged and skipped while
			// the others are still created.
			foreach(ToolWindow t in packageDefinition.ToolWindows)
			{
				try
				{
					IToolWindow gxToolWindow = CreateToolWindow(package, packageAssembly, mapServices, t);

					gxToolWindow.ToolName = resolver != null ? resolver.GetString(t.title) : t.title;
					AddToolWindow(t, gxToolWindow);
				}
				catch (Exception e)
				{
					ExceptionManager.LogException(new GxException(Elderen.Win.Resources.Messages.FormatCannotCreateToolwindowEx(t.title, e)));
				}
			}
		}
		private static void AddToolWindow(ToolWindow toolWindow, IToolWindow gxToolWindow)
		{
			if (toolWindow.mdi)
				UIServices.ToolWindows.AddMdiToolWindow(gxToolWindow, toolWindow.visible);
			else
			{
				// Left is the fallback for any location value the switch does not list.
				ToolWindowDockLocation location = ToolWindowDockLocation.Left;
				switch (toolWindow.location)
				{
					case ToolWindowLocation.Top:
						location = ToolWindowDockLocation.Up;
						break;
					case ToolWindowLocation.Bottom:
						location = ToolWindowDockLocation.Down;
						break;
					case ToolWindowLocation.Right:
						location = ToolWindowDockLocation.Right;
						break;
					case ToolWindowLocation.Left:
						location = ToolWindowDockLocation.Left;
						break;
				}
				UIServices.ToolWindows.AddToolWindow(gxToolWindow, location);
			}
		}
		private static IToolWindow CreateToolWindow(IGxPackageUI package, Assembly packageAssembly, Dictionary<string, IGxService> mapServices, ToolWindow toolWindow)
		{
			IToolWindow gxToolWindow = null;
			if ((toolWindow.target != null) && (toolWindow.target.Length > 0))
			{
				// This builds an assembly-qualified name so the type is looked up only in the
				// package's own assembly. A null result is only traced, and the service and id
				// sources are then tried.
				Type t = Type.GetType(toolWindow.target + "," + packageAssembly.FullName);
				if (t == null)
				{
					Trace.WriteLine(string.Format("Error loading '{0}' ToolWindow", toolWindow.target));
				}
				else
				{
					ConstructorInfo ct = t.GetConstructor(Type.EmptyTypes);
					// The type needs a public parameterless constructor. If the object is not an
					// IToolWindow, the as-cast yields null and the next source is tried.
					gxToolWindow = ct.Invoke(null) as IToolWindow;
				}
			}
			if (gxToolWindow == null && toolWindow.service != null)
			{
				IGxService serv;
				mapServices.TryGetValue(toolWindow.service, out serv);
				if (serv == null)
				{
					throw new GxException(Elderen.Win.Resources.Messages.FormatUnknownToolwindowService(toolWindow.service));
				}
				BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
				// The first public instance method with no parameters whose return type implements
				// an interface named IToolWindow is used. GetMethods returns methods in no fixed
				// order.
				foreach (MethodInfo mi in serv.GetType().GetMethods(flags))
				{
					if (mi.GetParameters().Length == 0 && mi.ReturnType.GetInterface("IToolWindow") != null)
					{
						gxToolWindow = mi.Invoke(serv, null) as IToolWindow;
						break;
					}
				}
				if (gxToolWindow == null)
				{
					throw new GxException(Elderen.Win.Resources.Messages.FormatInvalidToolWindowService(toolWindow.service));
				}
			}
			if(gxToolWindow == null && toolWindow.id != null)
			{
				// A malformed id throws here, outside the try, and reaches the per-window handler
				// in ReadToolWindows.
				Guid gxToolWindowId = new Guid(toolWindow.id);
				try
				{
					gxToolWindow = package.CreateToolWindow(gxToolWindowId);
				}
				catch (Exception e)
				{
					ExceptionManager.LogException(e);
					// The error is logged here and then rethrown wrapped, so the caller logs it a
					// second time.
					throw new GxException(e.Message, e);
				}
			}
			// Null if no source is declared or none produces a window.
			return gxToolWindow;
		}
		#region ILayerLoader implementation
		public void Load(Package definition, Assembly assembly, IGxPackage package, Dictionary<string, IGxService> services, IMenuBuilder builder)
		{
			LoadUserInterfaceDefinition(builder, package.Id, package, definition, assembly, services);
		}
		public void LoadCoreDeclarations(IMenuBuilder builder)
		{
			// Core declarations come from the core package, with this loader passed along.
			AddDeclarationXml(builder, Artech.Core.UI.CoreBase.Core);
		}
		#endregion
	}
}
