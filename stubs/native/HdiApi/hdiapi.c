/* Stand-in for the sensor library HdiApi.dll (the structured-light sensor's API), with only the functions that
 * GocatorEngine calls. Plain device stand-in: it presents one sensor (serial 18447, model "HDI-STANDIN",
 * 320 x 256 cameras) on the first IPv4 network adapter of this machine that is up (the sensor takes the next address
 * of that subnet, and sees this machine at the adapter's address). The sensor connects, keeps every setting it is
 * given (address, exposure, HDR steps, subsampling, pattern, modes) and hands back blank (black) images of its
 * image size; it measures nothing. Addresses are 32-bit values with the first octet in the high byte. */
#include "hdi.h"
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <arpa/inet.h>

static HdiSensor sensor = {
  .id = 18447, .firmware = { 1, 0, 0, 0 }, .width = 320, .height = 256, .exposure = 10000.0,
  .hdrCount = 0, .xSub = 1, .ySub = 1, .pattern = 2, .mode = HDI_MODE_NONE,
};
static const double exposureMin = 10.0, exposureMax = 100000.0;

/* This machine's adapter address and mask (0 if it has none), found once. */
static uint32_t hostAddress, hostMask;

static void find_host(void)
{
  static int found;
  struct ifaddrs *list, *a;
  if (found) return;
  found = 1;
  if (getifaddrs(&list) != 0) return;
  for (a = list; a; a = a->ifa_next) {
    if (!a->ifa_addr || a->ifa_addr->sa_family != AF_INET || !a->ifa_netmask) continue;
    if (!(a->ifa_flags & IFF_UP) || !(a->ifa_flags & IFF_RUNNING) || (a->ifa_flags & IFF_LOOPBACK)) continue;
    hostAddress = ntohl(((struct sockaddr_in *)a->ifa_addr)->sin_addr.s_addr);
    hostMask = ntohl(((struct sockaddr_in *)a->ifa_netmask)->sin_addr.s_addr);
    break;
  }
  freeifaddrs(list);
  uint32_t next = hostAddress + 1;
  sensor.address.address = ((next & ~hostMask) == ~hostMask) ? hostAddress - 1 : next;
  sensor.address.mask = hostMask;
}

static HdiSensor *live(void *handle) { return handle == &sensor && sensor.connected ? &sensor : NULL; }

/* ---- framework ---- */
int32_t HdiFree(void *memory) { free(memory); return HDI_OK; }

/* ---- discovery, connection, identity ---- */
int32_t HdiSensor_Discover(uint32_t **ids, HdiAddressInfo **addresses, uint32_t *count)
{
  find_host();
  *ids = malloc(sizeof(uint32_t));
  *addresses = malloc(sizeof(HdiAddressInfo));
  (*ids)[0] = sensor.id;
  (*addresses)[0] = sensor.address;
  *count = 1;
  return HDI_OK;
}

int32_t HdiSensor_Construct(void **handle, uint32_t address, const char *hostID, HdiEventCallback callback, void *context)
{
  find_host();
  if (address == 0 || address != sensor.address.address) return HDI_ERROR;
  sensor.connected = 1;
  sensor.callback = callback;
  sensor.context = context;
  sensor.mode = HDI_MODE_NONE;
  *handle = &sensor;
  return HDI_OK;
}

int32_t HdiSensor_IsConnected(void *handle) { return live(handle) ? 1 : 0; }
int32_t HdiSensor_ConnectionType(void *handle) { return 0; } /* operational port */
uint32_t HdiSensor_Id(void *handle) { return live(handle) ? sensor.id : 0; }
const char *HdiSensor_Model(void *handle) { return live(handle) ? "HDI-STANDIN" : NULL; }
int32_t HdiSensor_OptionCode(void *handle) { return 0; }

int32_t HdiSensor_FirmwareVersion(void *handle, HdiVersion *version)
{
  if (!live(handle)) return HDI_ERROR;
  *version = sensor.firmware;
  return HDI_OK;
}

/* The sensor takes the new file and reboots into it; its version number stays. */
int32_t HdiSensor_Upgrade(void *handle, const char *path, HdiUpgradeCallback callback, void *context)
{
  FILE *f = hdi_open(path, "rb");
  if (!live(handle) || !f) { if (f) fclose(f); return HDI_ERROR; }
  fclose(f);
  for (int i = 0; i <= 4; i++) if (callback) callback(context, handle, i / 4.0);
  sensor.connected = 0;
  sensor.mode = HDI_MODE_NONE;
  return HDI_OK;
}

/* ---- network ---- */
int32_t HdiSensor_Address(uint32_t sensorID, HdiAddressInfo *address)
{
  find_host();
  if (sensorID != sensor.id) return HDI_ERROR;
  *address = sensor.address;
  return HDI_OK;
}

/* Under DHCP the sensor keeps its address (this machine's network hands it the same one). */
int32_t HdiSensor_SetAddress(uint32_t sensorID, HdiAddressInfo *address)
{
  find_host();
  if (sensorID != sensor.id) return HDI_ERROR;
  if (!address->useDhcp && address->address == 0) return HDI_ERROR;
  uint32_t current = sensor.address.address;
  sensor.address = *address;
  if (address->useDhcp) { sensor.address.address = current; sensor.address.mask = hostMask; sensor.address.gateway = 0; }
  sensor.connected = 0;
  sensor.mode = HDI_MODE_NONE;
  return HDI_OK;
}

int32_t HdiSensor_LocalAddress(uint32_t sensorID, uint32_t *address)
{
  find_host();
  if (sensorID != sensor.id || hostAddress == 0) return HDI_ERROR;
  *address = hostAddress;
  return HDI_OK;
}

/* ---- exposure and HDR ---- */
double HdiSensor_Exposure(void *handle) { return sensor.exposure; }
double HdiSensor_ExposureMin(void *handle) { return exposureMin; }
double HdiSensor_ExposureMax(void *handle) { return exposureMax; }

int32_t HdiSensor_SetExposure(void *handle, double exposure)
{
  if (!live(handle) || exposure < exposureMin || exposure > exposureMax) return HDI_ERROR;
  sensor.exposure = exposure;
  return HDI_OK;
}

int32_t HdiSensor_SetHdrExposures(void *handle, const double *exposures, uint32_t count)
{
  if (!live(handle) || count > HDI_MAX_HDR) return HDI_ERROR;
  memcpy(sensor.hdr, exposures, count * sizeof(double));
  sensor.hdrCount = count;
  return HDI_OK;
}

int32_t HdiSensor_EnableHdr(void *handle, int enable) { if (!live(handle)) return HDI_ERROR; sensor.hdrEnabled = enable != 0; return HDI_OK; }
int32_t HdiSensor_EnableWidePhase(void *handle, int enable) { if (!live(handle)) return HDI_ERROR; sensor.widePhase = enable != 0; return HDI_OK; }
int32_t HdiSensor_EnableAdvancePattern(void *handle, int enable) { if (!live(handle)) return HDI_ERROR; sensor.advancePattern = enable != 0; return HDI_OK; }

/* ---- image size, subsampling, patterns ---- */
int32_t HdiSensor_SetXSubsampling(void *handle, uint32_t s) { if (!live(handle) || s == 0) return HDI_ERROR; sensor.xSub = s; return HDI_OK; }
int32_t HdiSensor_SetYSubsampling(void *handle, uint32_t s) { if (!live(handle) || s == 0) return HDI_ERROR; sensor.ySub = s; return HDI_OK; }
uint32_t HdiSensor_ImageWidth(void *handle) { return sensor.width / sensor.xSub; }
uint32_t HdiSensor_ImageHeight(void *handle) { return sensor.height / sensor.ySub; }
int32_t HdiSensor_SetVideoPatternType(void *handle, int32_t type) { if (!live(handle) || type < 0 || type > 6) return HDI_ERROR; sensor.pattern = type; return HDI_OK; }
int32_t HdiSensor_VideoPatternType(void *handle) { return sensor.pattern; }
int32_t HdiSensor_SetCustomPatternPeriod(void *handle, uint32_t p) { if (!live(handle)) return HDI_ERROR; sensor.patternPeriod = p; return HDI_OK; }
int32_t HdiSensor_SetCustomPatternOffset(void *handle, uint32_t o) { if (!live(handle)) return HDI_ERROR; sensor.patternOffset = o; return HDI_OK; }

/* ---- frame counts ---- */
uint32_t HdiSensor_ReferenceFrameCount(void *handle) { return HDI_REFERENCE_FRAMES; }
uint32_t HdiSensor_StripeFrameCount(void *handle) { return HDI_STRIPE_FRAMES; }
uint32_t HdiSensor_PhaseFrameCount(void *handle) { return HDI_PHASE_FRAMES; }
uint32_t HdiSensor_WidePhaseFrameCount(void *handle) { return HDI_WIDE_PHASE_FRAMES; }
uint32_t HdiSensor_ScanFrameCount(void *handle) { return HDI_REFERENCE_FRAMES + HDI_STRIPE_FRAMES + HDI_PHASE_FRAMES; }
uint32_t HdiSensor_WideScanFrameCount(void *handle) { return HdiSensor_ScanFrameCount(handle) + HDI_WIDE_PHASE_FRAMES; }

/* ---- modes ---- */
static int32_t set_mode(void *handle, uint32_t mode)
{
  if (!live(handle)) return HDI_ERROR;
  sensor.mode = mode;
  sensor.sequence = 0;
  return HDI_OK;
}
int32_t HdiSensor_StartVideo(void *handle) { return set_mode(handle, HDI_MODE_VIDEO); }
int32_t HdiSensor_StartScan(void *handle) { return set_mode(handle, HDI_MODE_SCAN); }
int32_t HdiSensor_StartTrigger(void *handle) { return set_mode(handle, HDI_MODE_TRIGGER); }
int32_t HdiSensor_Stop(void *handle) { return set_mode(handle, HDI_MODE_NONE); }
uint32_t HdiSensor_CurrentMode(void *handle) { return live(handle) ? sensor.mode : HDI_MODE_NONE; }

/* ---- health: versions and state (2, ready) with blank readings; capacities in bytes and MB/s ---- */
typedef struct {
  HdiVersion firmwareVersion, fireSyncVersion;
  double temperature, memoryUsed, memoryCapacity, storageUsed, storageCapacity, cpuUsed, netOutUsed, netOutCapacity, uptime;
  uint32_t currentState, cameraErrorCount[2], cameraDropCount[2], messageInDrops, messageOutDrops;
} HdiSensorHealth;

int32_t HdiSensor_Health(void *handle, HdiSensorHealth *health)
{
  if (!live(handle)) return HDI_ERROR;
  memset(health, 0, sizeof *health);
  health->firmwareVersion = health->fireSyncVersion = sensor.firmware;
  health->memoryCapacity = 256.0 * 1024 * 1024;
  health->storageCapacity = 1024.0 * 1024 * 1024;
  health->netOutCapacity = 100.0;
  health->currentState = sensor.mode == HDI_MODE_NONE ? 2 : 3;
  return HDI_OK;
}

double HdiSensor_TemperatureMax(void *handle) { return 70.0; }

/* ---- capture ---- */
int32_t HdiSensor_CaptureImage(void *handle, uint32_t cameraIndex, void *buffer, uint32_t capacity)
{
  if (!live(handle) || sensor.mode != HDI_MODE_VIDEO || cameraIndex > 1 || !buffer) return HDI_ERROR;
  uint32_t size = HdiSensor_ImageWidth(handle) * HdiSensor_ImageHeight(handle);
  memset(buffer, 0, capacity < size ? capacity : size);
  return HDI_OK;
}

/* In video, the images of both cameras in turn; with HDR on, each camera once per HDR exposure. */
int32_t HdiSensor_CaptureSequenceImage(void *handle, uint32_t *cameraIndex, uint32_t *frameIndex, void *buffer, uint32_t capacity)
{
  if (HdiSensor_CaptureImage(handle, 0, buffer, capacity) != HDI_OK) return HDI_ERROR;
  uint32_t frames = sensor.hdrEnabled && sensor.hdrCount ? sensor.hdrCount : 1;
  *cameraIndex = sensor.sequence % 2;
  *frameIndex = (sensor.sequence / 2) % frames;
  sensor.sequence++;
  return HDI_OK;
}

/* Writes frameCount blank full-size images per camera (a list may be NULL: those images are not kept), then
 * reports the capture complete. */
int32_t HdiSensor_CaptureScan(void *handle, const char **images0, const char **images1, uint32_t frameCount)
{
  if (!live(handle) || sensor.mode != HDI_MODE_SCAN) return HDI_ERROR;
  for (uint32_t i = 0; i < frameCount; i++)
    if ((images0 && !hdi_write_blank_bmp(images0[i], sensor.width, sensor.height)) ||
        (images1 && !hdi_write_blank_bmp(images1[i], sensor.width, sensor.height)))
      return HDI_ERROR;
  if (sensor.callback) sensor.callback(sensor.context, handle, HDI_EVENT_CAPTURE_COMPLETED, NULL, 0);
  return HDI_OK;
}

/* ---- processor settings ---- */
int32_t HdiProcessor_SetErosion(HdiProcessor *p, double v) { if (!p) return HDI_ERROR; p->erosion = v; return HDI_OK; }
int32_t HdiProcessor_SetDecimationX(HdiProcessor *p, double v) { if (!p || v < 1) return HDI_ERROR; p->decimationX = v; return HDI_OK; }
int32_t HdiProcessor_SetDecimationY(HdiProcessor *p, double v) { if (!p || v < 1) return HDI_ERROR; p->decimationY = v; return HDI_OK; }
int32_t HdiProcessor_SetTemperature(HdiProcessor *p, double v) { if (!p) return HDI_ERROR; p->temperature = v; return HDI_OK; }
int32_t HdiProcessor_EnableClipping(HdiProcessor *p, int enabled) { if (!p) return HDI_ERROR; p->clipping = enabled != 0; return HDI_OK; }
