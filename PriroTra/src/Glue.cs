/*
 * Groups selected grips, edges, faces and verts by the surf each one belongs to, keyed in sorted
 * dictionaries. It also sets up lazy loading of assemblies: installAssemblyResolver must run
 * first, because the two connect methods do nothing until the static flag it sets is true.
 * sOctopusProvided then makes sure the octopus is handed over and PriroTra is loaded just once.
 */
using System;
using System.Collections.Generic;
using PriroTra;

internal partial class Glue {
	/// <summary>
	/// A surf becomes a key only when at least one grip, edge or face points to it, so empty inputs
	/// give an empty dictionary.
	/// </summary>
	internal static SortedDictionary<BaseSurf, BaseSurfSelection> groupSelectionBySurf(IEnumerable<Grip> grips, IEnumerable<Edge> edges, IEnumerable<Face> faces) {
		SortedDictionary<BaseSurf, BaseSurfSelection> result = new SortedDictionary<BaseSurf, BaseSurfSelection>();
		foreach (Grip grip in grips) {
			BaseSurf surf = grip.parent;
			// The entry is made the first time a surf is seen, so later loops append to the same
			// selection. For example, a grip and a face of surf S end up in one BaseSurfSelection.
			if (!result.ContainsKey(surf))
				result.Add(surf, new BaseSurfSelection(surf));
			result[surf].grips.Add(grip);
		}
		foreach (Edge edge in edges) {
			BaseSurf surf = edge.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new BaseSurfSelection(surf));
			result[surf].edges.Add(edge);
		}
		foreach (Face face in faces) {
			BaseSurf surf = face.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new BaseSurfSelection(surf));
			result[surf].faces.Add(face);
		}
		return result;
	}
	
	/// <summary>
	/// Same grouping as groupSelectionBySurf, but for grips alone; items keep their input order
	/// within each list.
	/// </summary>
	internal static SortedDictionary<BaseSurf, List<Grip>> groupGripsBySurf(IEnumerable<Grip> grips) {
		SortedDictionary<BaseSurf, List<Grip>> result = new SortedDictionary<BaseSurf, List<Grip>>();
		foreach (Grip grip in grips) {
			BaseSurf surf = grip.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new List<Grip>());
			result[surf].Add(grip);
		}
		return result;
	}
	
	internal static SortedDictionary<BaseSurf, List<Edge>> groupEdgesBySurf(IEnumerable<Edge> edges) {
		SortedDictionary<BaseSurf, List<Edge>> result = new SortedDictionary<BaseSurf, List<Edge>>();
		foreach (Edge edge in edges) {
			BaseSurf surf = edge.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new List<Edge>());
			result[surf].Add(edge);
		}
		return result;
	}
	
	internal static SortedDictionary<BaseSurf, List<Face>> groupFacesBySurf(IEnumerable<Face> faces) {
		SortedDictionary<BaseSurf, List<Face>> result = new SortedDictionary<BaseSurf, List<Face>>();
		foreach (Face face in faces) {
			BaseSurf surf = face.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new List<Face>());
			result[surf].Add(face);
		}
		return result;
	}
	
	internal static SortedDictionary<BaseSurf, List<Vert>> groupVertsBySurf(IEnumerable<Vert> verts) {
		SortedDictionary<BaseSurf, List<Vert>> result = new SortedDictionary<BaseSurf, List<Vert>>();
		foreach (Vert vert in verts) {
			BaseSurf surf = vert.parent;
			if (!result.ContainsKey(surf))
				result.Add(surf, new List<Vert>());
			result[surf].Add(vert);
		}
		return result;
	}
	
	/// <summary>
	/// Both flags are shared by the three methods below.
	/// </summary>
	internal static bool sResolverInstalled, sOctopusProvided;
	
	/// <summary>
	/// Loads the requested assembly by its simple name from the folder of this assembly, or gives
	/// null when no such file is there.
	/// </summary>
	internal static System.Reflection.Assembly resolveAssembly(object sender, ResolveEventArgs args) {
		string dir = System.IO.Path.GetDirectoryName(typeof(Glue).Assembly.Location);
		// The simple name drops the rest of the display name, so "Foo, Culture=neutral" looks for
		// Foo.dll.
		string path = System.IO.Path.Combine(dir, new System.Reflection.AssemblyName(args.Name).Name + ".dll");
		return System.IO.File.Exists(path) ? System.Reflection.Assembly.LoadFrom(path) : null;
	}
	
	internal static void installAssemblyResolver() {
		// Each call adds one more handler.
		AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(resolveAssembly);
		sResolverInstalled = true;
	}
	
	internal static void glueConnectOctopus() {
		if (sResolverInstalled) {
			if (!sOctopusProvided) {
				TSConnect.Connect.provideOctopus(new tsImplementationDetails.TSUIOctopus());
				// Loading PriroTra by name may fall back to resolveAssembly if normal probing
				// fails.
				System.Reflection.Assembly.Load("PriroTra");
			}
			sOctopusProvided = true;
		}
	}
	
	/// <summary>
	/// Connects lazily like glueConnectOctopus, then runs the selection-set callbacks; it returns
	/// without running them while no resolver is installed.
	/// </summary>
	internal static void glueCheckSelSetChange() {
		if (!sOctopusProvided) {
			if (!sResolverInstalled)
				return;
			TSConnect.Connect.provideOctopus(new tsImplementationDetails.TSUIOctopus());
			System.Reflection.Assembly.Load("PriroTra");
			sOctopusProvided = true;
		}
		// The delegate is null when nothing is registered.
		if (tsImplementationDetails.TSUIOctopus.sSelectionSetsUpdatedFuncs != null)
			tsImplementationDetails.TSUIOctopus.sSelectionSetsUpdatedFuncs.Invoke();
	}
}
