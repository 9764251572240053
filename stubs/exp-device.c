/* Stand-in for one EVLALIO EXP I/O module at the far end of the RS-485 line (no module is attached here).
 * Usage: exp-device LINK DIR [ADDRESS]
 * Serves a pseudo-terminal, LINK points at it; answers as the module at ADDRESS (default 1):
 * configuration download (DIR/config.eco), upload (from DIR/config.eco), firmware (DIR/firmware.bin)
 * over XMODEM-CRC blocks of 1024 bytes, and Modbus reads of the registers in DIR/registers.bin.
 * The bytes of DIR/noise, if there, go out ahead of each upload block, as on a noisy line. */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <termios.h>
#include <unistd.h>

#define SOH 0x01
#define EOT 0x04
#define ACK 0x06
#define NAK 0x15
#define BLOCK 1024

enum { IDLE, HANDSHAKE, RECEIVE, SEND };
enum { DOWNLOAD, UPLOAD, FIRMWARE };

static const char *requests[] = { "2df86b44bd", "d51bc5452a", "be4e4734d2" };
static const char *dir;
static int line, address = 1, state = IDLE, job, block_number;
static unsigned char buf[8192], *image;
static size_t len, image_len;

static unsigned short crc_xmodem(const unsigned char *data, size_t n)
{
    unsigned short crc = 0;
    for (size_t i = 0; i < n; i++)
    {
        crc ^= (unsigned short)(data[i] << 8);
        for (int bit = 0; bit < 8; bit++)
        {
            crc = (crc & 0x8000) ? (unsigned short)((crc << 1) ^ 0x1021) : (unsigned short)(crc << 1);
        }
    }
    return crc;
}

static unsigned short crc_modbus(const unsigned char *data, size_t n)
{
    unsigned short crc = 0xFFFF;
    for (size_t i = 0; i < n; i++)
    {
        crc ^= data[i];
        for (int bit = 0; bit < 8; bit++)
        {
            crc = (crc & 1) ? (unsigned short)((crc >> 1) ^ 0xA001) : (unsigned short)(crc >> 1);
        }
    }
    return crc;
}

static void reply(const void *data, size_t n)
{
    if (write(line, data, n) != (ssize_t)n)
    {
        perror("write");
    }
}

static void reply_byte(unsigned char b)
{
    reply(&b, 1);
}

static void consume(size_t n)
{
    memmove(buf, buf + n, len - n);
    len -= n;
}

static char *path(const char *name)
{
    static char full[4096];
    snprintf(full, sizeof full, "%s/%s", dir, name);
    return full;
}

/* reads n bytes of a file from offset on, zeros where it is missing or short */
static void read_file(const char *name, long offset, unsigned char *out, size_t n)
{
    FILE *f = fopen(path(name), "rb");
    size_t got = 0;
    if (f)
    {
        if (fseek(f, offset, SEEK_SET) == 0)
        {
            got = fread(out, 1, n, f);
        }
        fclose(f);
    }
    memset(out + got, 0, n - got);
}

static void write_image(void)
{
    const char *name = job == DOWNLOAD ? "config.eco" : "firmware.bin";
    FILE *f = fopen(path(name), "wb");
    if (!f || fwrite(image, 1, image_len, f) != image_len)
    {
        perror(path(name));
    }
    if (f)
    {
        fclose(f);
    }
    printf("%s, %zu bytes\n", job == DOWNLOAD ? "config downloaded" : "firmware received", image_len);
}

/* a request of ten characters and the address byte, or a Modbus frame; 0 when more bytes are needed */
static int idle(void)
{
    for (int r = 0; r < 3; r++)
    {
        size_t n = len < 10 ? len : 10;
        if (memcmp(buf, requests[r], n) == 0)
        {
            if (len < 11)
            {
                return 0;
            }
            if (buf[10] == address)
            {
                job = r;
                state = HANDSHAKE;
                reply_byte(ACK);
            }
            consume(11);
            return 1;
        }
    }
    if (len < 8)
    {
        return 0;
    }
    if (crc_modbus(buf, 6) == (buf[6] | buf[7] << 8))
    {
        int reg = buf[2] << 8 | buf[3], count = buf[4] << 8 | buf[5];
        if (buf[0] == address && count <= 125)
        {
            unsigned char answer[256] = { buf[0], buf[1], (unsigned char)(2 * count) };
            read_file("registers.bin", 2L * reg, answer + 3, 2 * count);
            unsigned short crc = crc_modbus(answer, 3 + 2 * count);
            answer[3 + 2 * count] = crc & 0xFF;
            answer[4 + 2 * count] = crc >> 8;
            reply(answer, 5 + 2 * count);
        }
        consume(8);
        return 1;
    }
    consume(1);
    return 1;
}

static int handshake(void)
{
    size_t n = len < 7 ? len : 7;
    if (memcmp(buf, "EVLALIO", n) != 0)
    {
        state = IDLE;
        return 1;
    }
    if (len < 7)
    {
        return 0;
    }
    consume(7);
    reply_byte('C');
    state = job == UPLOAD ? SEND : RECEIVE;
    block_number = 1;
    image_len = 0;
    return 1;
}

/* download and firmware: blocks SOH, n, 255-n, 1024 bytes, CRC high, low; then EOT */
static int receive(void)
{
    if (buf[0] == EOT)
    {
        consume(1);
        reply_byte(ACK);
        write_image();
        state = IDLE;
        return 1;
    }
    if (buf[0] != SOH)
    {
        state = IDLE;
        return 1;
    }
    if (len < BLOCK + 5)
    {
        return 0;
    }
    if (buf[1] == (block_number & 0xFF) && buf[2] == 255 - buf[1]
        && crc_xmodem(buf + 3, BLOCK) == (buf[BLOCK + 3] << 8 | buf[BLOCK + 4]))
    {
        image = realloc(image, image_len + BLOCK);
        memcpy(image + image_len, buf + 3, BLOCK);
        image_len += BLOCK;
        block_number++;
        reply_byte(ACK);
    }
    else
    {
        reply_byte(NAK);
    }
    consume(BLOCK + 5);
    return 1;
}

/* upload: to SOH, n, 255-n the block n of DIR/config.eco with its CRC; then EOT */
static int send_blocks(void)
{
    if (buf[0] == EOT)
    {
        consume(1);
        reply_byte(ACK);
        printf("config uploaded, %d bytes\n", (block_number - 1) * BLOCK);
        state = IDLE;
        return 1;
    }
    if (buf[0] != SOH)
    {
        state = IDLE;
        return 1;
    }
    if (len < 3)
    {
        return 0;
    }
    if (buf[2] == 255 - buf[1])
    {
        unsigned char block[BLOCK + 5] = { SOH, buf[1], buf[2] };
        read_file("config.eco", (buf[1] - 1L) * BLOCK, block + 3, BLOCK);
        unsigned short crc = crc_xmodem(block + 3, BLOCK);
        block[BLOCK + 3] = crc >> 8;
        block[BLOCK + 4] = crc & 0xFF;
        unsigned char noise[16];
        FILE *f = fopen(path("noise"), "rb");
        if (f)
        {
            reply(noise, fread(noise, 1, sizeof noise, f));
            fclose(f);
        }
        reply(block, sizeof block);
        block_number = buf[1] + 1;
    }
    consume(3);
    return 1;
}

int main(int argc, char **argv)
{
    if (argc < 3)
    {
        fprintf(stderr, "usage: %s LINK DIR [ADDRESS]\n", argv[0]);
        return 2;
    }
    dir = argv[2];
    if (argc > 3)
    {
        address = atoi(argv[3]);
    }
    mkdir(dir, 0755);
    setvbuf(stdout, NULL, _IOLBF, 0);

    line = posix_openpt(O_RDWR | O_NOCTTY);
    if (line < 0 || grantpt(line) || unlockpt(line))
    {
        perror("posix_openpt");
        return 1;
    }
    const char *slave_path = ptsname(line);
    int slave = open(slave_path, O_RDWR | O_NOCTTY); /* kept open: the program reopens the port after each job */
    struct termios raw;
    tcgetattr(slave, &raw);
    cfmakeraw(&raw);
    tcsetattr(slave, TCSANOW, &raw);
    unlink(argv[1]);
    if (symlink(slave_path, argv[1]))
    {
        perror(argv[1]);
        return 1;
    }
    printf("%s -> %s, module address %d, files in %s\n", argv[1], slave_path, address, dir);

    for (;;)
    {
        ssize_t n = read(line, buf + len, sizeof buf - len);
        if (n < 0 && errno == EINTR)
        {
            continue;
        }
        if (n <= 0)
        {
            perror("read");
            return 1;
        }
        len += n;
        int more = 1;
        while (len > 0 && more)
        {
            switch (state)
            {
            case IDLE: more = idle(); break;
            case HANDSHAKE: more = handshake(); break;
            case RECEIVE: more = receive(); break;
            default: more = send_blocks(); break;
            }
        }
    }
}
