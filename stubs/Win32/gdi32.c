/*
 * Stands in for the Windows gdi32.dll functions CreateRoundRectRgn and DeleteObject. Under Mono,
 * Region.FromHrgn takes an HRGN to be a libgdiplus GpRegion pointer (it clones it), so the rounded
 * region is built with the libgdiplus flat API, and DeleteObject frees that region.
 */
#include <stdint.h>
#include <stddef.h>

typedef void GpPath;
typedef void GpRegion;
typedef struct { uint32_t version; void *callback; int32_t noThread; int32_t noCodecs; } StartupInput;

extern int GdiplusStartup(uintptr_t *token, const StartupInput *input, void *output);
extern int GdipCreatePath(int fillMode, GpPath **path);
extern int GdipAddPathArcI(GpPath *path, int x, int y, int width, int height, float start, float sweep);
extern int GdipClosePathFigure(GpPath *path);
extern int GdipDeletePath(GpPath *path);
extern int GdipCreateRegionPath(GpPath *path, GpRegion **region);
extern int GdipDeleteRegion(GpRegion *region);
typedef struct { int x, y, width, height; } GpRect;
extern int GdipCreateRegionRectI(const GpRect *rect, GpRegion **region);

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight)
{
    GpPath *path = NULL;
    GpRegion *region = NULL;
    GpRect rect = { left, top, right - left, bottom - top };
    int w = ellipseWidth < rect.width ? ellipseWidth : rect.width;
    int h = ellipseHeight < rect.height ? ellipseHeight : rect.height;
    uintptr_t token;
    StartupInput input = { 1, NULL, 0, 0 };

    if (GdipCreatePath(0, &path) == 18) {   /* GdiplusNotInitialized */
        GdiplusStartup(&token, &input, NULL);
        GdipCreatePath(0, &path);
    }
    if (w < 2 || h < 2 || !path) {
        if (path) GdipDeletePath(path);
        GdipCreateRegionRectI(&rect, &region);
        return region;
    }
    GdipAddPathArcI(path, left, top, w, h, 180, 90);
    GdipAddPathArcI(path, right - w, top, w, h, 270, 90);
    GdipAddPathArcI(path, right - w, bottom - h, w, h, 0, 90);
    GdipAddPathArcI(path, left, bottom - h, w, h, 90, 90);
    GdipClosePathFigure(path);
    GdipCreateRegionPath(path, &region);
    GdipDeletePath(path);
    return region;
}

int DeleteObject(void *object)
{
    return object && GdipDeleteRegion(object) == 0;
}
