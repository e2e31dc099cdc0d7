/*
 * Keeps a stack of GUI layers in which only the top layer fades in and answers button queries,
 * while covered and popped layers fade out. UI joins the top layer through addToCurrentLayer. Each
 * frame, _update calls update on every stacked and every orphaned layer. update moves the layer's
 * progress t by 0.03 up or down, clamps it to 0..2.5 and hands it to the layer's transitions,
 * which turn it into per-element alpha and motion. getCurrentLayer, addToCurrentLayer and
 * buttonHit index the last stack entry, so _init must run first to create the base layer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUILayer {

    public static List<GUILayer> allLayers = new List<GUILayer>();
    public static List<GUILayer> orphanedLayers = new List<GUILayer>();

    public static GUILayer getCurrentLayer()
    {
        return allLayers[allLayers.Count - 1];
    }

    public static void _init()
    {
        GUILayer layer = new GUILayer();

        GUILayerTransitionAlpha alphat = new GUILayerTransitionAlpha();
        alphat.layer = layer;

        layer.transitions.Add(alphat);

        GUILayerTranistionFloat floatt = new GUILayerTranistionFloat();
        floatt.layer = layer;
        // The base layer skips the fly-in offset, so its elements only drift and fade. Pushed
        // layers keep the default of true.
        floatt.doTransitionOffset = false;
        layer.transitions.Add(floatt);

        allLayers.Add(layer);
    }

    public static void addToCurrentLayer(UI ui)
    {
        // Only layers above the base start new UI fully transparent, so it fades in with the
        // transition.
        if (allLayers.Count > 1)
        {
            ui.setAlpha(0);
        }

        allLayers[allLayers.Count - 1].entities.Add(ui);
    }

    public List<UI> entities = new List<UI>();
    /// <summary>
    /// Fade progress shared by every transition of this layer, kept in 0..2.5. At 0.03 per update,
    /// going from 0 to 2.5 takes 84 updates.
    /// </summary>
    public float t;
    public List<GUILayerTransition> transitions = new List<GUILayerTransition>();
    public bool orphaned;
    public float fadeDirection = 1;

    public void destroy()
    {
        if (orphaned)
        {
            return;
        }

        orphanedLayers.Add(this);
        orphaned = true;
    }

    public void update()
    {

        List<UI> destroyMe = null;

        // Only the top of the stack counts up. A layer covered by a pushed one counts down just
        // like an orphaned one.
        bool current = getCurrentLayer() == this;
        bool deleteMe = false;

        if (orphaned || !current )
        {
            fadeDirection = -1;
            t -= 0.03f;

            if (orphaned)
            {
                // An orphaned layer leaves orphanedLayers and destroys its UI only once its fade
                // has taken t below 0.
                if (t < 0)
                {
                    orphanedLayers.Remove(this);

                    Debug.Log("Destroying orphaned layer");

                    foreach (UI d in entities)
                    {
                        d.destroy();
                    }
                }
            }
            else if (t < 0)
            {
                // A covered layer that has fully faded hides its UI and skips its transitions this
                // frame. It stays in allLayers and shows its UI again once it is back on top.
                deleteMe = true;

                foreach (UI d in entities)
                {
                    d.hide();
                }
            }
        }
        else
        {
            foreach (UI d in entities)
            {
                d.show();
            }

            fadeDirection = 1;
            t += 0.03f;
        }

        foreach (UI d in entities)
        {
            if (d.destroyed)
            {
                if (destroyMe == null)
                {
                    destroyMe = new List<UI>();
                }

                destroyMe.Add(d);
            }
        }

        if (destroyMe != null)
        {
            foreach (UI d in destroyMe)
            {
                entities.Remove(d);
            }
        }

        t = Mathf.Clamp(t, 0, 2.5f);

        if (!deleteMe)
        {
            foreach (GUILayerTransition transition in transitions)
            {
                transition.applyTransition(t);
            }
        }

    }

    public static void _update()
    {     
        foreach (GUILayer layer in allLayers)
        {
            layer.update();
        }

        // orphanedLayers is iterated over a copy because update removes finished layers from it.
        foreach (GUILayer layer in Tools.clone( orphanedLayers ))
        {
            layer.update();
        }
    }

    public static void push()
    {
        GUILayer layer = new GUILayer();

        GUILayerTransitionAlpha alphat = new GUILayerTransitionAlpha();
        alphat.layer = layer;

        layer.transitions.Add(alphat);

        GUILayerTranistionFloat floatt = new GUILayerTranistionFloat();
        floatt.layer = layer;
        layer.transitions.Add(floatt);

        allLayers.Add(layer);
    }

    public bool _buttonHit(string name)
    {
        foreach (UI ui in entities)
        {
            if (ui.name == name)
            {
                return ui.mHit();
            }
        }

        return false;
    }

    /// <summary>
    /// Only the top layer is asked, so buttons on covered layers never report a hit.
    /// </summary>
    public static bool buttonHit( string name )
    {
        return allLayers[allLayers.Count - 1]._buttonHit(name);
    }

    public static void pop()
    {

        if (allLayers.Count <= 1)
        {
            return;
        }

        // The popped layer leaves the stack at once but, being orphaned, keeps updating through
        // orphanedLayers until its fade-out ends.
        allLayers[allLayers.Count - 1].destroy();
        allLayers.RemoveAt(allLayers.Count - 1);
    }
}

public class GUILayerTranistionFloat : GUILayerTransition
{
    public Dictionary<UI, FloatInformation> floatInformation = new Dictionary<UI, FloatInformation>();

    public float floatTicks;
    public Vector3 lastMousePosition;
    /// <summary>
    /// A random point in a 16 by 9 area. Each element's entry offset is 4 units long, pointing from
    /// this point towards the element.
    /// </summary>
    public float pointx = UnityEngine.Random.Range(0f, 16f);
    public float pointy = UnityEngine.Random.Range(0f, 9f);

    public bool doTransitionOffset = true;

    public override void applyTransition(float t)
    {

        floatTicks += 0.1f;

        foreach (UI ui in layer.entities)
        {
            // r delays each element by its position. At x + y = 10, r = (1 - 0.25) / 4 = 0.1875,
            // so that element trails one placed at the origin.
            float r = (ui.x + ui.y) / 10 - 0.25f;
            r /= 4;

            if (!floatInformation.ContainsKey(ui))
            {
                floatInformation[ui] = new FloatInformation();

                float ax = ui.x - pointx;
                float ay = ui.y - pointy;

                float s = Mathf.Sqrt(ax * ax + ay * ay);

                ax /= s;
                ay /= s;

                floatInformation[ui].transitionOffsetX = ax * 4;
                floatInformation[ui].transitionOffsetY = ay * 4;
            }

            FloatInformation f = floatInformation[ui];

            // Elements wider than 10 units get no render offset from this transition, although
            // their state is still created.
            if (ui.width > 10)
            {
                continue;
            }

            if (GameConfig.reducedDetail)
            {
                ui.renderx = ui.x;
                ui.rendery = ui.y;

                if (doTransitionOffset)
                {

                    if (layer.fadeDirection > 0)
                    {
                        // Fading in, the offset is interpolated from its full value to 0 by (t -
                        // r) / 2, which reaches 1 at t = 2 + r. Fading out, a separate curve runs
                        // from 0 towards the offset as 1 - (t - r) / 2 rises.
                        ui.renderx += Interpolation.dampenInterpolateLock(f.transitionOffsetX, 0, (t - r) / 2f);
                        ui.rendery += Interpolation.dampenInterpolateLock(f.transitionOffsetY, 0, (t - r) / 2f);
                    }
                    else
                    {
                        ui.renderx += Interpolation.squareSquareInterpolateLock(0, f.transitionOffsetX, 1 - (t - r) / 2f);
                        ui.rendery += Interpolation.squareSquareInterpolateLock(0, f.transitionOffsetY, 1 - (t - r) / 2f);
                    }
                
                }

                continue;
            }

            // While the cursor is within 1 unit of the element, mouse movement pushes its spring
            // for at most 19 consecutive updates. The counter resets when the cursor leaves.
            if (ui.mouseRelativePosition().magnitude < 1)
            {
                f.bounceFrameLimit += 1;

                if (f.bounceFrameLimit < 20)
                {
                    Vector3 diff = MouseTools.UIMousePosition() - lastMousePosition;

                    // Movement is compressed by a square root and scaled by 0.01 / (width +
                    // height), so smaller elements react more. For a 1 by 1 element, a mouse move
                    // of 4 on x adds a force of 2 * 0.005 = 0.01.
                    float af = 0.01f / (ui.width + ui.height);

                    diff.x = Mathf.Sign(diff.x) * Mathf.Sqrt(Mathf.Abs(diff.x)) * af;
                    diff.y = Mathf.Sign(diff.y) * Mathf.Sqrt(Mathf.Abs(diff.y)) * af;

                    f.springPhysics.addForce(diff);
                }
            }
            else
            {
                f.bounceFrameLimit = 0;
            }

            f.springPhysics.update();

            // The sine is summed into cumx and cumy every update, so the drift wanders back and
            // forth with magnitude set by magx and magy.
            f.cumx += Mathf.Sin((floatTicks - f.offa) * f.speed) * f.magx;
            f.cumy += Mathf.Sin((floatTicks - f.offb) * f.speed) * f.magy;

            // When the linked element already has state, its drift, entry offset and spring are
            // used instead, so both elements move together.
            if (ui.link != null)
            {
                if (floatInformation.ContainsKey(ui.link))
                {
                    f = floatInformation[ui.link];
                }
            }

            ui.renderx = ui.x + f.cumx;
            ui.rendery = ui.y + f.cumy;

            if (doTransitionOffset)
            {

                if (layer.fadeDirection > 0)
                {
                    ui.renderx += Interpolation.dampenInterpolateLock(f.transitionOffsetX, 0, (t - r) / 2f);
                    ui.rendery += Interpolation.dampenInterpolateLock(f.transitionOffsetY, 0, (t - r) / 2f);
                }
                else
                {
                    ui.renderx += Interpolation.squareSquareInterpolateLock(0, f.transitionOffsetX, 1 - (t - r) / 2f);
                    ui.rendery += Interpolation.squareSquareInterpolateLock(0, f.transitionOffsetY, 1 - (t - r) / 2f);
                }
            }

            ui.renderx += f.springPhysics.pos.x;
            ui.rendery += f.springPhysics.pos.y;

            if (ui is UIModelDisplay)
            {
                UIModelDisplay mld = ui as UIModelDisplay;

                if (mld.model != null)
                {
                    Vector3 euler = mld.model.transform.eulerAngles;
                    euler.z = (ui.renderx - ui.x) * 250;
                    euler.y = (ui.renderx - ui.x) * 120;

                    mld.model.transform.eulerAngles = euler;
                }
            }


        }

        // This is stored after all elements are processed, so next update's diff is the cursor
        // movement over one update.
        lastMousePosition = MouseTools.UIMousePosition();
    }
}

public class FloatInformation
{
    public float offa = UnityEngine.Random.Range(0f, 100f);
    public float offb = UnityEngine.Random.Range(0f, 100f);
    public float magx = UnityEngine.Random.Range(0, .1f) / 200;
    public float magy = UnityEngine.Random.Range(0, .1f) / 200;
    public float speed = UnityEngine.Random.Range(0.25f, 0.5f);
    public float cumx;
    public float cumy;

    public float transitionOffsetX = UnityEngine.Random.Range(-8f, -4f);
    public float transitionOffsetY = UnityEngine.Random.Range(8f, 4f);

    public int bounceFrameLimit;

    public SpringPhysics springPhysics = new SpringPhysics();
}

public class GUILayerTransition
{
    public GUILayer layer;

    public virtual void applyTransition(float t)
    {

    }
}

public class GUILayerTransitionAlpha : GUILayerTransition
{
    public override void applyTransition(float t)
    {
        foreach (UI ui in layer.entities)
        {
            // Uses the same stagger as the float transition but without the division by 4, so at x
            // + y = 10 the alpha is t - 0.75.
            float r = (ui.x + ui.y) / 10 - 0.25f;

            // Elements wider than half the screen fade with t directly, whatever their position.
            if (ui.width > UI.screenWidth / 2)
            {
                r = 0;
            }

            ui.setAlpha(t - r);
        }


    }
}
