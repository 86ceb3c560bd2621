using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    private sealed class World
    {
        public ArtTextureVisualizer Visualizer;
        public UndoController Undo;
        public ArtPreviewTransitionControllerUI Transition;
        public PremiumPopupActivator PopupActivator;
    }

    private static void BuildWorld(BuiltScene s, Transform root, Managers m, World w)
    {
        Transform world = Node("World", root).transform;
        Timelapse timelapse = Add<Timelapse>("Timelapse", world);

        // The picture sits at the origin (only the open mode's object is active); Setup scales it to (width, height, 1) so tile (x, y) covers [x, x+1) x [y, y+1).
        GameObject art = Node("ArtTexture", world, false);
        SpriteRenderer artRenderer = art.AddComponent<SpriteRenderer>();
        s.ArtTexture = art.AddComponent<ArtTexture>();
        Set(s.ArtTexture, "artRenderer", artRenderer);
        Set(s.ArtTexture, "localArtsProgressAccess", m.Progress);
        Set(s.ArtTexture, "timelapse", timelapse);

        w.Visualizer = Add<ArtTextureVisualizer>("ArtTextureVisualizer", art.transform);
        Set(w.Visualizer, "artTextureMaterial", Mat("ArtTexture"));
        Set(w.Visualizer, "artTextureColorMarksMaterial", Mat("ArtTextureColorMarks"));
        Set(w.Visualizer, "artTextureRenderer", Add<SpriteRenderer>("ArtRenderer", w.Visualizer.transform, false));
        SpriteRenderer[] marks = new SpriteRenderer[16];
        for (int i = 0; i < marks.Length; i++)
        {
            marks[i] = Add<SpriteRenderer>("ColorMarks" + i, w.Visualizer.transform, false);
        }
        Set(w.Visualizer, "colorMarksRenderers", marks);
        SpriteRenderer artPreview = Add<SpriteRenderer>("ArtPreview", art.transform);

        GameObject sandbox = Node("SandboxTexture", world, false);
        s.SandboxTexture = sandbox.AddComponent<SandboxTexture>();
        Set(s.SandboxTexture, "artRenderer", sandbox.AddComponent<SpriteRenderer>());
        Set(s.SandboxTexture, "localArtsProgressAccess", m.Progress);

        GameObject grid = Node("GridTexture", world);
        SpriteRenderer gridRenderer = grid.AddComponent<SpriteRenderer>();
        gridRenderer.enabled = false;
        GridTexture gridTexture = grid.AddComponent<GridTexture>();
        Set(gridTexture, "renderer", gridRenderer);
        GridGenerator generator = Add<GridGenerator>("GridGenerator", world);
        Set(generator, "gridRenderer", gridRenderer);

        InputController input = Add<InputController>("InputController", world);
        Set(input, "cameraZoomer", m.Zoom);
        w.Undo = Add<UndoController>("UndoController", world);

        ColoringVisualFeedback feedback = Add<ColoringVisualFeedback>("ColoringVisualFeedback", world);
        List<ParticleSystem> pool = new List<ParticleSystem>();
        for (int i = 0; i < 10; i++)
        {
            pool.Add(Add<ParticleSystem>("Burst" + i, feedback.transform));
        }
        Set(feedback, "pool", pool);

        w.Transition = Add<ArtPreviewTransitionControllerUI>("ArtPreviewTransitionController", world);
        Set(w.Transition, "artPreview", artPreview);
        Set(w.Transition, "gridTexture", gridRenderer);
        Set(w.Transition, "zoomAlphaMaxGrid", 0.5f);
        Set(w.Transition, "zoomAlphaMinGrid", 0.75f);
        Set(w.Transition, "zoomAlphaMaxArtPreview", 1f);
        Set(w.Transition, "zoomAlphaMinArtPreview", 0.65f);
        Set(w.Transition, "zoomAlphaMaxIcons", 0.5f);
        Set(w.Transition, "zoomAlphaMinIcons", 0.75f);
        Set(w.Transition, "zoomAlphaMaxHighlight", 0.5f);
        Set(w.Transition, "zoomAlphaMinHighlight", 0.75f);
        Set(w.Transition, "referenceSize", 40);

        w.PopupActivator = Add<PremiumPopupActivator>("PremiumPopupActivator", world);
        w.PopupActivator.Enable = false;
        s.MouseTargets.Add(w.PopupActivator.gameObject);

        GameDirector d = m.Director;
        Set(d, "localArtsProgressAccess", m.Progress);
        Set(d, "artTexture", s.ArtTexture);
        Set(d, "sandboxTexture", s.SandboxTexture);
        Set(d, "artTextureVisualizer", w.Visualizer);
        Set(d, "artPreviewTransitionController", w.Transition);
        Set(d, "gridGenerator", generator);
        Set(d, "inputController", input);
        Set(d, "undoController", w.Undo);
        Set(d, "timelapse", timelapse);
        Set(d, "gridTexture", gridTexture);
        Set(d, "miniSessionReporter", m.MiniSession);
    }
}
