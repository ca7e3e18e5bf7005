/*
 * Shows a device camera feed in a UI image and, on request, grabs one frame, scales it to 100
 * pixels high, cuts out a centred 100×100 square, makes everything outside the inscribed circle
 * transparent, and saves it as a PNG under the persistent data folder. The finished snapshot then
 * replaces both UI images and is stored in NetworkManager.texture1, after which the camera is
 * switched off. The live texture tex is the shared state: null means stopped, and swapCamera,
 * startStopCamera and StopWebCam all branch on it. takePhoto needs the camera running, because
 * TakeSnapshot reads tex's size and pixels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class PhotoCaptureExample : MonoBehaviour
{
    WebCamTexture tex;
    public RawImage display;
    public RawImage profile_display;
    /// <summary>
    /// Index into WebCamTexture.devices; it starts at 1 and is wrapped by the device count before
    /// use, so with one device it becomes 0.
    /// </summary>
    int currentCamIndex = 1;

   

    /// <summary>
    /// Steps to the next device in a cycle, e.g. with 2 devices index 1 becomes 2 % 2 = 0; a
    /// running camera is restarted on the new device, a stopped one only gets the new index.
    /// </summary>
    public void swapCamera()
    {
        if (WebCamTexture.devices.Length > 0)
        {
            currentCamIndex++;
            currentCamIndex %= WebCamTexture.devices.Length;
            Debug.Log("new currentindex= " + currentCamIndex);
        }
        if (tex != null)
        {
            Debug.Log("tex = "+tex);
           
            // Stopping first sets tex to null, so the startStopCamera call below takes the start
            // branch.
            StopWebCam();
            startStopCamera();
        }

}
    public void startStopCamera()
    {
        if (tex != null)
            StopWebCam();
        else
        {
            // The index is wrapped again here because the device list may have changed since it
            // was set; with no devices the modulo divides by zero.
            currentCamIndex %= WebCamTexture.devices.Length;
            var cam = WebCamTexture.devices[currentCamIndex];
            Debug.Log("currentindex= " + currentCamIndex);
            tex = new WebCamTexture(cam.name);
            display.texture = tex;
            tex.Play();
            

        }
    }
    void StopWebCam()
    {
        display.texture = null;
        tex.Stop();
        // Nulling tex is what marks the camera as stopped for the toggle and swap logic.
        tex = null;
    }

    public void takePhoto()
    {

        StartCoroutine(TakeSnapshot());

    }

    IEnumerator TakeSnapshot()
    {
        yield return new WaitForEndOfFrame();

        // Copies the current camera frame into a readable Texture2D of the same size.
        Texture2D snap = new Texture2D(tex.width, tex.height);

        snap.SetPixels(tex.GetPixels());

        snap.Apply();

        // The square crop comes first, so the circle mask below is drawn inside a 100×100 image.
        snap = resize_crop(snap);
        snap = RoundCrop(snap);
        DirectoryInfo dirInf = new DirectoryInfo(Application.persistentDataPath + "/profilo");
        if (!dirInf.Exists)
        {
            Debug.Log("Creating subdirectory");
            // File.WriteAllBytes does not create folders, so the profilo subfolder must exist
            // first.
            dirInf.Create();
        }
        byte[] bytes = snap.EncodeToPNG();
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/profilo/" + "AvatarPhoto.png", bytes);
        Debug.Log("writing /profilo/avatarphoto in " + Application.persistentDataPath);
        profile_display.texture = snap;
        display.texture = snap;
        NetworkManager.texture1 = snap;
        // tex is still set here, so this call stops the camera.
        startStopCamera();
    }

    /// <summary>
    /// Scales the image to 100 high while keeping its aspect, then keeps the middle 100 columns;
    /// e.g. 640×480 gives resultw = floor(100 / 480 × 640) = 133, croptw = 33, startx = 16, so
    /// columns 16 to 115 are kept.
    /// </summary>
    Texture2D resize_crop(Texture2D texture1)
    {
        var resulth = 100;
        var resultw = Mathf.FloorToInt((float)resulth / texture1.height * texture1.width);

        TextureScale.Bilinear(texture1, resultw, resulth);
        Debug.Log("scaled !");
        Debug.Log("1 is " + texture1.width + " h" + texture1.height);
        var croptw = resultw - 100;
        var startx = croptw / 2;
        Debug.Log("starting across at: " + startx);
        // This read relies on texture1 now being resultw × 100 after the scale call.
        Color[] pixels = texture1.GetPixels(startx, 0, 100, 100);

        texture1 = new Texture2D(100, 100, TextureFormat.ARGB32, false);
        texture1.SetPixels(pixels);
        texture1.Apply();
        Debug.Log("'SetPixels' cropped !");
        Debug.Log("2 is " + texture1.width + " h" + texture1.height);
        return texture1;
    }

    /// <summary>
    /// Keeps only pixels closer to the centre than half the shorter side and makes the rest
    /// transparent; for 100×100 the radius is 50 and the centre (50,50), so pixel (0,0) at distance
    /// 70.7 is cleared and (50,99) at 49 is kept.
    /// </summary>
    Texture2D RoundCrop(Texture2D sourceTexture)
    {
         int width = sourceTexture.width;
         int height = sourceTexture.height;
      float radius = (width < height) ? width / 2f : height / 2f;
         float centerX = width / 2f;
         float centerY = height / 2f;
         Vector2 center = new Vector2(centerX, centerY);
         //get pixels
         Color[] pixels = sourceTexture.GetPixels(0, 0, width, height);
         //get the new ones
         Color[] blackOut = new Color[width * height];
         for (int y = 0; y < height; ++y)
         {

             for (int x = 0; x < width; x++)
             {
                 // Row-major index, matching the bottom-row-first order that GetPixels returns.
                 int i = y * width + x;
                 float distanceFromCenter = Vector2.Distance(new Vector2(x, y), center);
                 if (distanceFromCenter < radius)
                 {

                     blackOut[i] = pixels[i];
                 }
                 else
                 {
                     blackOut[i] = Color.clear;
                 }
             }
         }
         Texture2D newTexture = new Texture2D(width, height);
         newTexture.SetPixels(blackOut);
         newTexture.Apply();

         return newTexture;
     }
  

}
