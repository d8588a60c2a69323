/* Stand-in for IrDASearch.dll, the IrDA adapter library: M-Bus (EN 13757-2) to the meters in front of the
 * IrDA head over the serial line IRDASEARCH_PORT (default /tmp/talrilia-line/irda), where the meter stand-in
 * MeterSim serves its meters with lines="irda". Devices in range are found by a wildcard secondary-address
 * search; every answer comes from the meters, every write goes to them.
 * Error codes: 0 ok, 1 line not open / nothing sent, 2 no or bad answer, 3 invalid argument. */
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

#define MAX_DEVICES 32
#define TIMEOUT_MS 250 /* a meter answers within 330 bit times + 50 ms (190 ms at 2400 baud) */
#define BYTE_TIMEOUT_MS 50

struct device {
    unsigned char addr[8]; /* ID (BCD, LSB first), manufacturer, version, medium as in CI 52 */
};

static int fd = -1;
static struct device devices[MAX_DEVICES];
static int device_count;
static unsigned char answer[300];
static int answer_len;       /* bytes of the last answer, 0 none */
static int answer_valid;     /* 1 when the last answer is a valid frame */

static long now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec * 1000L + ts.tv_nsec / 1000000L;
}

static int frame_complete(void)
{
    if (answer_len < 1) return 0;
    if (answer[0] == 0xE5) return 1;
    if (answer[0] == 0x10) return answer_len >= 5;
    if (answer[0] == 0x68 && answer_len >= 2) return answer_len >= answer[1] + 6;
    return 0;
}

static int frame_valid(void)
{
    int i;
    unsigned char cs = 0;
    if (answer_len == 1 && answer[0] == 0xE5) return 1;
    if (answer[0] == 0x10)
        return answer_len == 5 && answer[4] == 0x16 && (unsigned char)(answer[1] + answer[2]) == answer[3];
    if (answer[0] != 0x68 || answer_len < 9 || answer[1] != answer[2] || answer[3] != 0x68
        || answer_len != answer[1] + 6 || answer[answer_len - 1] != 0x16) return 0;
    for (i = 4; i < answer_len - 2; i++) cs += answer[i];
    return cs == answer[answer_len - 2];
}

/* sends one frame and, unless it went to 255, waits for the answer */
static int exchange(const unsigned char *frame, int len, int address)
{
    long start, last = -1;
    unsigned char discard[256];
    answer_len = 0;
    answer_valid = 0;
    if (fd < 0) return 1;
    while (read(fd, discard, sizeof discard) > 0) ;
    if (write(fd, frame, len) != len) return 1;
    tcdrain(fd);
    if (address == 0xFF) return 0;
    start = now_ms();
    for (;;) {
        struct pollfd p = { fd, POLLIN, 0 };
        long t = now_ms();
        long wait = last < 0 ? TIMEOUT_MS - (t - start) : BYTE_TIMEOUT_MS - (t - last);
        if (wait <= 0) break;
        if (poll(&p, 1, (int)wait) > 0) {
            int n = read(fd, answer + answer_len, sizeof answer - answer_len);
            if (n > 0) {
                answer_len += n;
                last = now_ms();
                if (frame_complete() || answer_len == (int)sizeof answer) break;
            }
        }
    }
    if (answer_len == 0) return 2;
    answer_valid = frame_valid();
    return answer_valid ? 0 : 2;
}

static int short_frame(int c, int a)
{
    unsigned char f[5] = { 0x10, (unsigned char)c, (unsigned char)a, (unsigned char)(c + a), 0x16 };
    return exchange(f, 5, a);
}

static int long_frame(int c, int a, const unsigned char *data, int len)
{
    unsigned char f[300];
    unsigned char cs = 0;
    int i;
    f[0] = 0x68; f[1] = f[2] = (unsigned char)(len + 2); f[3] = 0x68;
    f[4] = (unsigned char)c; f[5] = (unsigned char)a;
    memcpy(f + 6, data, len);
    for (i = 4; i < len + 6; i++) cs += f[i];
    f[len + 6] = cs; f[len + 7] = 0x16;
    return exchange(f, len + 8, a);
}

static int is_ack(void) { return answer_valid && answer_len == 1; }
static int is_rsp_ud(void) { return answer_valid && answer[0] == 0x68 && answer_len >= 21 && answer[6] == 0x72; }

static int select_address(const unsigned char addr[8])
{
    unsigned char d[9];
    d[0] = 0x52;
    memcpy(d + 1, addr, 8);
    long_frame(0x53, 0xFD, d, 9);
    return is_ack() ? 0 : 2;
}

static int bcd_to_int(const unsigned char *b)
{
    int i, v = 0;
    for (i = 3; i >= 0; i--) v = v * 100 + (b[i] >> 4) * 10 + (b[i] & 0x0F);
    return v;
}

/* fills the caller's fields from the last RSP_UD */
static void copy_answer(int *prim, int *sec, unsigned char *ver, unsigned char *man, unsigned char *raw)
{
    int code = answer[11] | (answer[12] << 8);
    char hex[3];
    *prim = answer[5];
    *sec = bcd_to_int(answer + 7);
    snprintf(hex, sizeof hex, "%02X", answer[13]);
    ver[0] = hex[0]; ver[1] = hex[1];
    man[0] = (unsigned char)(((code >> 10) & 0x1F) + 64);
    man[1] = (unsigned char)(((code >> 5) & 0x1F) + 64);
    man[2] = (unsigned char)((code & 0x1F) + 64);
    memset(raw, 0, 262);
    memcpy(raw, answer, answer_len < 262 ? answer_len : 262);
}

static void add_device(void)
{
    int i;
    struct device dev;
    memcpy(dev.addr, answer + 7, 8); /* ID, manufacturer, version, medium of the header */
    for (i = 0; i < device_count; i++)
        if (memcmp(devices[i].addr, dev.addr, 4) == 0) return;
    if (device_count < MAX_DEVICES) devices[device_count++] = dev;
}

/* digit mask (0-9, 15 = wildcard) from the most significant digit; pos = last fixed digit */
static void probe(unsigned char digits[8], int pos)
{
    unsigned char addr[8];
    int i, d;
    for (i = 0; i < 4; i++) addr[i] = (unsigned char)(digits[6 - 2 * i] << 4 | digits[7 - 2 * i]);
    memset(addr + 4, 0xFF, 4);
    if (select_address(addr) != 0) return;
    short_frame(0x7B, 0xFD);
    if (is_rsp_ud()) { add_device(); return; }
    if (answer_len == 0 || pos >= 7) return;
    /* several meters answered at once: one digit more */
    for (d = 0; d <= 9; d++) {
        digits[pos + 1] = (unsigned char)d;
        probe(digits, pos + 1);
    }
    digits[pos + 1] = 0x0F;
}

void initSearch(int *err)
{
    const char *path = getenv("IRDASEARCH_PORT");
    struct termios t;
    if (!path || !*path) path = "/tmp/talrilia-line/irda";
    if (fd >= 0) close(fd);
    fd = open(path, O_RDWR | O_NOCTTY | O_NONBLOCK);
    if (fd < 0) {
        *err = 1;
        return;
    }
    if (tcgetattr(fd, &t) == 0) {
        cfmakeraw(&t);
        t.c_cflag |= PARENB | CS8 | CLOCAL | CREAD;
        t.c_cflag &= ~(PARODD | CSTOPB);
        cfsetispeed(&t, B2400);
        cfsetospeed(&t, B2400);
        tcsetattr(fd, TCSANOW, &t);
    }
    device_count = 0;
    *err = 0;
}

void tearDownSearch(int *err)
{
    if (fd >= 0) {
        short_frame(0x40, 0xFD);
        close(fd);
    }
    fd = -1;
    *err = 0;
}

void searchForIrDADevices(int *err, int *count)
{
    unsigned char digits[8];
    if (fd < 0) { *err = 1; *count = 0; return; }
    device_count = 0;
    short_frame(0x40, 0xFD);
    memset(digits, 0x0F, sizeof digits);
    probe(digits, -1);
    short_frame(0x40, 0xFD);
    *count = device_count;
    *err = 0;
}

void selectIrDADevice(int *err, int index)
{
    if (fd < 0) { *err = 1; return; }
    if (index < 0 || index >= device_count) { *err = 3; return; }
    *err = select_address(devices[index].addr);
}

void getDevice(int *err, int index, int *prim, int *sec, unsigned char *ver, unsigned char *man, unsigned char *raw)
{
    selectIrDADevice(err, index);
    if (*err != 0) return;
    short_frame(0x7B, 0xFD);
    if (!is_rsp_ud()) { *err = 2; return; }
    copy_answer(prim, sec, ver, man, raw);
    *err = 0;
}

void send_REQ_UD2(int *err, int address)
{
    if (fd < 0) { *err = 1; return; }
    short_frame(0x7B, address & 0xFF);
    *err = 0;
}

void readMeter(int *err, int *mbusErr, int *prim, int *sec, unsigned char *ver, unsigned char *man, unsigned char *raw)
{
    if (fd < 0) { *err = 1; *mbusErr = 1; return; }
    *err = 0;
    if (!is_rsp_ud()) { *mbusErr = answer_len == 0 ? 1 : 2; return; }
    copy_answer(prim, sec, ver, man, raw);
    *mbusErr = 0;
}

/* selection by secondary address: ID (4 BCD bytes, LSB first), manufacturer (2), version, medium */
void send_UD(int *err, unsigned char *secondaryAddress)
{
    if (fd < 0) { *err = 1; return; }
    select_address(secondaryAddress);
    *err = 0;
}

void receive_UD(int *err, int *mbusErr)
{
    *err = fd < 0 ? 1 : 0;
    *mbusErr = answer_valid ? 0 : answer_len == 0 ? 1 : 2;
}

void send_NKE(int *err)
{
    if (fd < 0) { *err = 1; return; }
    short_frame(0x40, 0xFD);
    *err = 0;
}

/* sends CI + data to the address; an addressed meter must acknowledge, 255 gets no answer */
static void send_user_data(int *err, int address, const unsigned char *data, int len)
{
    if (fd < 0) { *err = 1; return; }
    long_frame(address == 0xFF ? 0x53 : 0x73, address & 0xFF, data, len);
    *err = (address & 0xFF) == 0xFF || is_ack() ? 0 : 2;
}

static void date_g(unsigned char *b, int day, int month, int year)
{
    b[0] = (unsigned char)(day | (year & 7) << 5);
    b[1] = (unsigned char)(month | ((year >> 3) & 0x0F) << 4);
}

void setHighLevelDate(int *err, int address, int day, int month, int year, int hour, int minute)
{
    unsigned char d[7] = { 0x51, 0x04, 0x6D };
    year %= 100;
    d[3] = (unsigned char)minute;
    d[4] = (unsigned char)hour;
    date_g(d + 5, day, month, year);
    send_user_data(err, address, d, 7);
}

void setHighLevelBillingDate(int *err, int address, int number, int day, int month, int year)
{
    unsigned char d[7] = { 0x51 };
    int n = 1;
    year %= 100;
    if (number == 1) { d[n++] = 0x42; d[n++] = 0xEC; d[n++] = 0x7E; }
    else if (number == 2) { d[n++] = 0x82; d[n++] = 0x01; d[n++] = 0xEC; d[n++] = 0x7E; }
    else { *err = 3; return; }
    date_g(d + n, day, month, year);
    send_user_data(err, address, d, n + 2);
}

void setHighLevelBaudrate(int *err, int address, int baud)
{
    unsigned char ci;
    switch (baud) {
    case 300: ci = 0xB8; break;
    case 600: ci = 0xB9; break;
    case 1200: ci = 0xBA; break;
    case 2400: ci = 0xBB; break;
    case 4800: ci = 0xBC; break;
    case 9600: ci = 0xBD; break;
    case 19200: ci = 0xBE; break;
    case 38400: ci = 0xBF; break;
    default: *err = 3; return;
    }
    send_user_data(err, address, &ci, 1);
}

void appReset(int *err, int address)
{
    unsigned char ci = 0x50;
    send_user_data(err, address, &ci, 1);
}
